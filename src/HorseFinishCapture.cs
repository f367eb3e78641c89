/*
 * Shows a snapshot of the first horse that hits this object's 2D collider. On that collision it
 * waits for the frame to finish rendering, copies a screen rectangle near the horse into a reused
 * texture, and shows it in the preview image. IsFinished latches after the first hit, so later
 * horses are ignored until ResetPreview clears it and re-arms the collider after two seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HorseFinishCapture : MonoBehaviour
{
    [SerializeField] private Image previewWindow;
    [SerializeField] private Image previewImage;
    
    private bool IsFinished = false;

    private Texture2D screenCapture;
    
    private BoxCollider2D boxCollider2D;

    private void OnEnable()
    {
        // The texture is made on the first enable and reused. Its 400x225 size must match the
        // read region in CaptureImage.
        if (screenCapture == null)
            screenCapture = new Texture2D(400, 225, TextureFormat.RGB24, false);
        previewWindow.gameObject.SetActive(false);

        boxCollider2D = GetComponent<BoxCollider2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        var horse = collision.gameObject.GetComponent<Horses>();
        if (horse != null && !IsFinished)
        {
            StartCoroutine(CaptureImage(horse));
            IsFinished = true;
        }
    }

    public void ResetPreview()
    {
        if (!boxCollider2D) boxCollider2D = GetComponent<BoxCollider2D>();
        
        IsFinished = false;
        previewImage.sprite = null;
        previewWindow.gameObject.SetActive(false);
        if(boxCollider2D != null)
            boxCollider2D.enabled = false;
        
        // The collider stays off for two seconds after a reset before ActiveRigidbody turns it
        // back on.
        StartCoroutine(ActiveRigidbody());
    }

    public void HidePreview()
    {
        previewWindow.gameObject.SetActive(false);
    }

    private IEnumerator ActiveRigidbody()
    {
        yield return new WaitForSeconds(2.0f);
        if(boxCollider2D != null)
            boxCollider2D.enabled = true;
    }

    private IEnumerator CaptureImage(Horses collidHorse)
    {
        // ReadPixels copies the rendered frame, so the read waits until drawing for this frame is
        // complete.
        yield return new WaitForEndOfFrame();
        
        Rect regionToCapture = new Rect();
        regionToCapture.width = 400;
        regionToCapture.height = 225;

        Vector3 screenPos = Camera.main.WorldToScreenPoint(collidHorse.transform.position);
        // Screen coordinates start at the bottom left: a horse at screen (500, 300) gives a region
        // from (400, 200) to (800, 425).
        regionToCapture.x = screenPos.x - 100;
        regionToCapture.y = screenPos.y - 100;

        screenCapture.ReadPixels(regionToCapture, 0, 0);
        screenCapture.Apply();

        // Each capture wraps the shared texture in a new sprite, with a centred pivot at 100
        // pixels per unit.
        var spriteCapture = Sprite.Create(screenCapture, new Rect(0.0f, 0.0f, screenCapture.width, screenCapture.height), new Vector2(0.5f, 0.5f), 100.0f);

        previewWindow.gameObject.SetActive(true);
        previewImage.sprite = spriteCapture;
    }
}
