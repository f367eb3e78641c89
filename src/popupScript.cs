/*
 * ShowPopup activates the object before it starts the hide coroutine, because Unity cannot start a
 * coroutine on an inactive object. A repeat call stops the earlier timer first, so each new
 * message stays visible for the full ShowTime.
 */
using System.Collections;
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message, then hides itself again after a few seconds.
/// </summary>
public class popupScript : MonoBehaviour
{
    [SerializeField]
    public Text txtMessage;

    [SerializeField]
    public float ShowTime = 3f;

    public ErrorSeverity Severity { get; private set; }

    public void ShowPopup(string message, ErrorSeverity severity)
    {
        this.gameObject.SetActive(true);
        txtMessage.text = message;
        Severity = severity;
        StopAllCoroutines();
        StartCoroutine(HideAfterShow());
    }

    IEnumerator HideAfterShow()
    {
        yield return new WaitForSeconds(ShowTime);
        gameObject.SetActive(false);
    }
}
