/*
 * A UI button that plays a sound and invokes onLeftClick for left clicks, or onRightClick for any
 * other button. When ScaleAnimation is on, hovering scales it to 110% from the scale saved in
 * Start. Hover is ignored while input is locked, but clicks are not.
 */
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class CommonButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

    [SerializeField]
    public bool ScaleAnimation;

    [SerializeField] public AudioClip clipClick;
    [SerializeField] public AudioClip clipRightClick;

    Vector3 previousScale;

    private AudioSource audioSource;

    public UnityEvent onLeftClick, onRightClick;
    void Start()
    {
        previousScale = this.transform.localScale;
        audioSource = this.GetComponent<AudioSource>();

    }

    public void OnPointerEnter(PointerEventData eventData)
    {


        if (Static_RuntimeVariable.LockUserInput == true) return;

        if (ScaleAnimation)
        {
            this.transform.localScale = previousScale * 1.1f;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        if (Static_RuntimeVariable.LockUserInput == true) return;

        if (ScaleAnimation)
        {
            this.transform.localScale = previousScale;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            audioSource.PlayOneShot(clipClick);
            this.onLeftClick.Invoke();
        }
        else
        {
            audioSource.PlayOneShot(clipRightClick);
            this.onRightClick.Invoke();
        }
    }
}
