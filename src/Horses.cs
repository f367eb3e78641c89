/*
 * One race horse: Run and Idle toggle the Animator's "run" flag, and SetGreenColor marks the
 * leader's pin green and others white.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class Horses : MonoBehaviour
{
    public string HorseName;
    public string HorseID;
    [SerializeField] private Image headPin;
    private Animator animator;

    public void Run()
    {
        animator.SetBool("run", true);
    }

    public void Idle()
    {
        animator.SetBool("run", false);
    }

    public void SetGreenColor(bool isFirst)
    {
        if (headPin == null)
        {
            return;
        }
        if (isFirst)
        {
            headPin.color = Color.green;
        }
        else
        {
            headPin.color = Color.white;
        }
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // OnEnable runs on activation, before Start, so Run works in the same frame HorseRace
        // activates the horses.
        animator = GetComponent<Animator>();
    }
}
