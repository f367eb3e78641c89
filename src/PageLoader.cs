/*
 * Shows a timed loading overlay. ShowLoader activates this object and the first loader, then
 * either shows the second loader after one second and hides both a second later, or, with no
 * second loader, hides the first after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Static.Static_RuntimeVariable;

public class PageLoader : MonoBehaviour
{
    [SerializeField] Transform FirstLoader;
    [SerializeField] Transform SecondLoader;

    #region Coroutine
    private IEnumerator LoadSecondLoader()
    {
        yield return new WaitForSeconds(1);
        SecondLoader.gameObject.SetActive(true);
        StartCoroutine(HideAllLoader());
    }

    public IEnumerator HideAllLoader()
    {
        yield return new WaitForSeconds(1);
        FirstLoader.gameObject.SetActive(false);
        // SecondLoader is optional, so it is checked before use.
        if (SecondLoader != null)
        {
            SecondLoader.gameObject.SetActive(false);
        }
    }
    #endregion

    //Mehtod to StartCoroutine
    public void ShowLoader()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        if (SecondLoader != null)
        {
            SecondLoader.gameObject.SetActive(false);
        }
        FirstLoader.gameObject.SetActive(true);
        if (SecondLoader!=null)
        {
            StartCoroutine(LoadSecondLoader());
        }
        else
        {
            StartCoroutine(HideAllLoader());
        }     
    }
}
