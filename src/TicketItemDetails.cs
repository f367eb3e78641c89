/*
 * Shows one ticket's item lines in a window. ShowWindow activates the window, clears the grid with
 * an empty list so the previous ticket's rows vanish during loading, and starts DetailsTicket,
 * which sends the shared Common_Request to the ticket details URL and binds the server's lines.
 * Failures open the error dialog, and OnSystemError_Handler maps its category to the login scene,
 * a scene reload or just closing it.
 */
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class TicketItemDetails : MonoBehaviour
{
    [SerializeField] private TicketItemGridAdapter grid;
    [SerializeField] public ErrorMessageBox _ErrorDialog;

    /// <summary>
    /// Never filled; binding it empties the grid.
    /// </summary>
    private List<RetailerTicketDetails_Response.RetailerTicketDetails> blankDetailsList = new List<RetailerTicketDetails_Response.RetailerTicketDetails>();

    public void CloseWindow()
    {
        // Deactivating also stops a detail request still running on this object.
        gameObject.SetActive(false);
    }

    public void ShowWindow(int TicketID)
    {
        // Activation comes first because Unity refuses to start a coroutine on an inactive
        // GameObject.
        gameObject.SetActive(true);
        grid.BindDataToGrid(blankDetailsList);
        StartCoroutine(DetailsTicket(TicketID));
    }

    private IEnumerator DetailsTicket(int TicketID)
    {
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_RetailerTicketDetails;
        // {0} is the ticket id, the same URL TicketDetails uses for a reprint.
        string targetURL = string.Format(getURL, TicketID.ToString());

        using (UnityWebRequest www = UnityWebRequest.Get(targetURL))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                RetailerTicketDetails_Response resultData = JsonConvert.DeserializeObject<RetailerTicketDetails_Response>(www.downloadHandler.text);

                // With Status false the grid stays empty from ShowWindow, with no message.
                if (resultData.Status)
                {
                        grid.BindDataToGrid(resultData.datalist);
                }
            }
            else
            {
                // Network failures use category Ethernet (login scene); other errors use Server,
                // which reloads the active scene.
                if (www.isNetworkError)
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue,
                        Static_Function.TruncateLongString(www.error, 100),
                        ErrorSeverity.Danger,
                        "Login",
                        ErrorCategory.Ethernet);
                }
                else
                {
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketDetailsError,
                        Static_Function.TruncateLongString(www.error,100),
                        ErrorSeverity.Warning,
                        "Reload",
                        ErrorCategory.Server);
                }
            }
        }
    }

    /// <summary>
    /// Same mapping as in TicketDetails; CloseError runs after any category, as LoadScene only
    /// takes effect on a later frame.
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
