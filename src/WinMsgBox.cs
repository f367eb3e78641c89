/*
 * Shows a win amount and plays the AudioSource clip when the amount is non-empty. Hides the panel
 * after WinMsgShowTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Static;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class WinMsgBox : MonoBehaviour
{

    [SerializeField]
    public Text txtWinAmt;
    AudioSource audioSource;

    void OnEnable()
    {
        audioSource = this.GetComponent<AudioSource>();
    }


    public void ShowWinMsg(string WinAmt)
    {
        // Activating first runs OnEnable on a hidden panel, so audioSource is fetched before it
        // plays.
        this.gameObject.SetActive(true);
        txtWinAmt.text = WinAmt;

        if (!string.IsNullOrEmpty(WinAmt))
        {
            audioSource.PlayOneShot(audioSource.clip);

        }

        // Restarting the countdown keeps a repeated win on screen for the full time.
        StopAllCoroutines();
        StartCoroutine(DisableAfterShow());

    }

    IEnumerator DisableAfterShow()
    {
        yield return new WaitForSeconds(Static_SettingsVariable.WinMsgShowTime);
        gameObject.SetActive(false);
    }
}
