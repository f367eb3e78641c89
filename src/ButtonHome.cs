/*
 * A collider-based button. While the mouse is over it, it sets the Animator's Hover flag, and a
 * left or right press fires the Pressed trigger and the matching event. Disabled or locked input
 * ignores the press, and an Animator on the same object is required.
 */
using UnityEngine;
using UnityEngine.Events;

public class ButtonHome : MonoBehaviour
{

    public UnityEvent OnButton_Click;
    public UnityEvent OnButton_RightClick;

    [SerializeField]
    public bool Disabled = false;

    Animator _mAnimator;

    /// <summary>
    /// Called only from OnMouseOver, so a press counts only while the pointer is over the collider.
    /// </summary>
    void SystemClick()
    {
        if (Disabled == true) return;

        if (Static.Static_RuntimeVariable.LockUserInput == true)
        {
            return;
        }


        if (Input.GetMouseButtonDown(0))
        {
            _mAnimator.SetBool("Hover", false);
            _mAnimator.SetTrigger("Pressed");
            OnButton_Click.Invoke();
        }

        if (Input.GetMouseButtonDown(1))
        {
            _mAnimator.SetBool("Hover", false);
            _mAnimator.SetTrigger("Pressed");
            OnButton_RightClick.Invoke();
        }



    }

    void OnMouseOver()
    {
        if (Disabled == true) return;

        _mAnimator.SetBool("Hover", true);
        SystemClick();

    }

    void OnMouseExit()
    {
        if (Disabled == true) return;

        _mAnimator.SetBool("Hover", false);
    }

    private void Start()
    {
        _mAnimator = this.GetComponent<Animator>();
    }
}
