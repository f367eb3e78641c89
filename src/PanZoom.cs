/*
 * Zooms and pans the main orthographic camera over this object's sprite while keeping the view
 * inside the sprite's world rectangle. Awake records that rectangle once. Each frame, Update
 * applies pinch or Ctrl+scroll zoom and then mouse-drag panning. Both paths pass the camera
 * position through ClampCamera.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class PanZoom : MonoBehaviour
{
    [SerializeField] private float zoomIncrement = .2f;
    [SerializeField] private float minZoom = 3;
    [SerializeField] private float maxZoom = 5;
    [SerializeField] private float mobileZoom = 0.02f;

    private SpriteRenderer mapRenderer;
    private new Camera camera;
    private Vector3 dragOrigin;
    private float mapMinX;
    private float mapMinY;
    private float mapMaxX;
    private float mapMaxY;
    private float lastDist;
    private float touchDist;

    private void Awake()
    {
        camera = Camera.main;
        mapRenderer = GetComponent<SpriteRenderer>();

        // The map edges are taken from the sprite's size around its position once in Awake, so
        // later moves or rescaling of the sprite are not tracked.
        mapMinX = mapRenderer.transform.position.x - mapRenderer.bounds.size.x / 2f;
        mapMaxX = mapRenderer.transform.position.x + mapRenderer.bounds.size.x / 2f;

        mapMinY = mapRenderer.transform.position.y - mapRenderer.bounds.size.y / 2f;
        mapMaxY = mapRenderer.transform.position.y + mapRenderer.bounds.size.y / 2f;
    }

    private void Update()
    {
        ZoomCamera();
        PanCamera();
    }

    private void ZoomCamera()
    {
        if (Input.touchCount == 2)
        {
            Touch t = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);

            Vector2 t0prevPos = t.position - t.deltaPosition;
            Vector2 t1prevPos = t1.position - t1.deltaPosition;

            if (t.phase == TouchPhase.Moved && t1.phase == TouchPhase.Moved)
            {
                float prevMag = (t0prevPos - t1prevPos).magnitude;
                float currMag = (t.position - t1.position).magnitude;

                // Spreading fingers makes currMag larger and diff negative, which zooms in. For
                // example, prev 200, curr 250, increment 0.2 and deltaTime 0.02 give diff -0.2.
                var diff = (prevMag - currMag) * zoomIncrement * Time.deltaTime;

                float newSize = camera.orthographicSize += diff;
                zoom(newSize);
            }
        }

        // Only with Left Ctrl held: a negative scroll value widens the view by one increment and a
        // positive value narrows it.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            Debug.Log("control pressed");
            float newSize = camera.orthographicSize + zoomIncrement;
            zoom(newSize);
        }
        else if (Input.GetKey(KeyCode.LeftControl) && Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            float newSize = camera.orthographicSize - zoomIncrement;
            zoom(newSize);
        }
    }

    /// <summary>
    /// After the size is clamped, the position is clamped again because a larger view needs more
    /// room from the map edges.
    /// </summary>
    public void zoom(float newSize)
    {
        camera.orthographicSize = Mathf.Clamp(newSize, minZoom, maxZoom);
        camera.transform.position = ClampCamera(camera.transform.position);
    }

    private Vector3 ClampCamera(Vector3 targetPosition)
    {
        float camHeight = camera.orthographicSize;
        // Half-width assumes a 16:9 screen. At size 4 it is about 7.11, so a map spanning x from
        // -10 to 10 lets the camera x range from about -2.89 to 2.89.
        float camWidth = camera.orthographicSize * 1.7777778f;

        float minX = mapMinX + camWidth;
        float maxX = mapMaxX - camWidth;
        float minY = mapMinY + camHeight;
        float maxY = mapMaxY - camHeight;
        float newX = Mathf.Clamp(targetPosition.x, minX, maxX);
        float newY = Mathf.Clamp(targetPosition.y, minY, maxY);

        return new Vector3(newX, newY, targetPosition.z);
    }

    private void PanCamera()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragOrigin = camera.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0))
        {
            // Moving by the gap between the drag origin and the world point under the cursor keeps
            // the grabbed point under the pointer.
            Vector3 difference = dragOrigin - camera.ScreenToWorldPoint(Input.mousePosition);
            camera.transform.position = ClampCamera(camera.transform.position + difference);
        }
    }
}
