/*
 * Drives the result-history window. Opening it or pressing load starts a coroutine that fetches
 * one day's draw results and, on success, binds them to the grid in descending DrawTime order.
 * Network failures and server errors go to the error dialog, whose choice comes back through
 * OnSystemError_Handler to reload a scene or just close the dialog.
 */
using Assets.scripts.Utility;
using Models;
using System;
using System.Collections;
using Static;
using UI.Dates;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using static Static.Static_RuntimeVariable;
using static Static.Static_Function;
using System.Linq;

public class ResultHistory : MonoBehaviour
{
   
    [SerializeField] private ResultHistGridAdapter grid;
    [SerializeField] public ErrorMessageBox _ErrorDialog;
    [SerializeField] public DatePicker _SelectedDate;

    public void LoadResult() {
        DateTime date = DateTime.Now.Date;

        // Without a picked date the request uses today's date.
        if (_SelectedDate.SelectedDate.HasValue)
        {
            date = (DateTime)_SelectedDate.SelectedDate;
        }
        StartCoroutine(CollectResultData(date));
    }

    public void CloseWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowResultWindow()
    {
        this.gameObject.SetActive(true);

        // Opening the window always loads the current day, whatever the date picker holds; only
        // the date part reaches the URL.
        DateTime date = DateTime.Now;

        StartCoroutine(CollectResultData(date));
    }

    public IEnumerator CollectResultData(DateTime date)
    {

        #region 1. PROCESSING AREA - PREPARE REQUEST DATA
        var encoding = new System.Text.UTF8Encoding();
        // The common request object is serialized to JSON and attached as the raw request body.
        byte[] bodyRaw = encoding.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        #endregion

        #region 2. MAIN PROCESS - SENT REQUEST DATA TO SERVER AND GET RESPONSE
        // The day is formatted as yyyy-MM-dd into the result-list URL template.
        string url = string.Format(Static_ServiceVariable.ServiceURL_ResultList, date.ToString("yyyy-MM-dd"));
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {

            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bodyRaw);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            // The coroutine pauses here until the request finishes or hits the configured timeout.
            yield return www.SendWebRequest();

            #region 3. POST PROCESS - HANDLING
            if (www.error == null)
            {
                var responseResult = JsonConvert.DeserializeObject<GetRecentResult_Response>(www.downloadHandler.text);

                // A false Status leaves the grid as it was, with no dialog shown.
                if (responseResult.Status)
                {
                    // Descending order puts the largest DrawTime in row 0.
                    grid.BindDataToGrid(responseResult.datalist.OrderByDescending(x => x.DrawTime).ToList());

                }

            }

            #endregion
            else if (www.isNetworkError)
            {
                // Messages are cut to 100 characters by TruncateLongString before display.
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
            }
            else
            {
                _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketDataLoad, TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Server, false);
            }
        }
        #endregion

    }


    /// <summary>
    /// Ethernet returns to the login scene, and Server and Danger reload the current scene. Every
    /// other category only closes the dialog below.
    /// </summary>
    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            case ErrorCategory.Ethernet:
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                break;

            case ErrorCategory.Server:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;

            case ErrorCategory.Danger:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;

            case ErrorCategory.Warning:
                break;

            case ErrorCategory.Printer:
                break;

            case ErrorCategory.Password:
                break;
            case ErrorCategory.Update:
                break;
            case ErrorCategory.Gift:
                break;
            case ErrorCategory.Settings:
                break;
        }

        _ErrorDialog.CloseError();
    }
}
