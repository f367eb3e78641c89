/*
 * A toggle button that swaps between the check and normal sprites. A left click flips the state,
 * plays the click sound and then fires OnCheck_CHange. Setting IsChecked from code fires the event
 * and swaps the sprite without sound. When ScaleAnimation is on, hovering scales the button to
 * 110% unless Disabled or input is locked.
 */
using Static;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class CheckButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public UnityEngine.Events.UnityEvent OnCheck_CHange;

    [SerializeField]
    public Sprite CheckImage;

    [SerializeField]
    public Sprite NormalSprite;

    [SerializeField]
    public bool ScaleAnimation;

    [SerializeField]
    public bool Disabled;

    [SerializeField]
    public AudioClip clipClick;

    private bool _IsChecked = false;
    [SerializeField]
    public bool IsChecked
    {
        get { return _IsChecked; }
        // "value" contains the data used in the assignment.
        set
        {
            _IsChecked = value;
            // Fires before the sprite changes and even when the value is unchanged, so listeners
            // read the new IsChecked but may see the old sprite.
            OnCheck_CHange.Invoke();
            if (_IsChecked)
            {
                this.transform.GetComponent<Image>().sprite = CheckImage;
            }
            else
            {
                this.transform.GetComponent<Image>().sprite = NormalSprite;
            }

        }
    }

    Vector3 previousScale;

    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        if (_IsChecked)
        {
            this.transform.GetComponent<Image>().sprite = CheckImage;
        }
        else
        {
            this.transform.GetComponent<Image>().sprite = NormalSprite;
        }
        // Hover scales from this saved base rather than the current scale, so repeated enters
        // don't stack.
        previousScale = this.transform.localScale;
        audioSource = this.GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks check only Disabled, not LockUserInput, so they still toggle while hovering is
        // locked.
        if (Disabled == true) return;

        if (eventData.button == PointerEventData.InputButton.Left)
        {

            // Writes the field directly rather than the property, so the event fires once, after
            // the sprite and sound.
            _IsChecked = !_IsChecked;

            if (_IsChecked)
            {
                this.transform.GetComponent<Image>().sprite = CheckImage;
            }
            else
            {
                this.transform.GetComponent<Image>().sprite = NormalSprite;
            }

            audioSource.PlayOneShot(clipClick);

            OnCheck_CHange.Invoke();
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Disabled == true) return;


        if (Static_RuntimeVariable.LockUserInput == true) return;

        if (ScaleAnimation)
        {
            this.transform.localScale = previousScale * 1.1f;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Disabled == true) return;

        if (Static_RuntimeVariable.LockUserInput == true) return;

        if (ScaleAnimation)
        {
            this.transform.localScale = previousScale;
        }
    }
}
