/*
 * Loads the point log for a date from the web service and shows it in the grid, newest entry
 * first. Start requests today's log, and LoadLogData sends the shared Common_Request as a JSON
 * body with the date in the URL. It binds the list on success and opens the error dialog on
 * failure. The dialog's answer comes back through OnSystemError_Handler, which may reload this
 * scene or go to login, and the close key or CloseScene returns to the selected game's scene.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Models;
using Newtonsoft.Json;
using Static;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Models.PointLogList_Response;
using static Static.Static_FixedVariable;
using static Static.Static_Keyboard;
using static Static.Static_RuntimeVariable;
using static Static.Static_ServiceVariable;

public class PointLog : MonoBehaviour
{
    [SerializeField] public popupScript _PopupMessageBox;
    [SerializeField] public ErrorMessageBox _ErrorDialog;
    [SerializeField] private PointLogGridAdapter grid;

    private void Start()
    {
        StartCoroutine(LoadLogData(System.DateTime.Now));
    }

    #region Coroutine
    public IEnumerator LoadLogData(System.DateTime logDate)
    {
        // The request is a GET that still carries this JSON body through the raw upload handler.
        byte[] requestData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        
        // The date fills the URL pattern as yyyy-MM-dd.
        string serviceURL = string.Format(ServiceURL_PointLogList, logDate.ToString("yyyy-MM-dd"));
        using (UnityWebRequest www = UnityWebRequest.Get(serviceURL))
        {
            www.timeout = ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(requestData);
            www.SetRequestHeader(ServiceRequestContentHeader, ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                PointLogList_Response _response = JsonConvert.DeserializeObject<PointLogList_Response>(www.downloadHandler.text);
                // A response with Status false leaves the grid unchanged and shows no message.
                if (_response.Status == true)
                {
                    grid.BindDataToGrid(_response.datalist.OrderByDescending(x => x.DnT).ToList());
                }
            }
            else
            {
                // Network failures offer a return to login under the Ethernet category; other
                // errors offer a reload under the Server category. Either way the detail text is
                // cut to 100 characters.
                if (www.isNetworkError)//No Internet Connection or Network Error
                {
                    _ErrorDialog.ShowError(Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Assets.scripts.Utility.ErrorSeverity.Danger, "Login", Assets.scripts.Utility.ErrorCategory.Ethernet, false);
                }
                else//Unable to load info from web service
                {
                    _ErrorDialog.ShowError(Message_PointLogLoad, Static_Function.TruncateLongString(www.error, 100), Assets.scripts.Utility.ErrorSeverity.Warning, "Reload", Assets.scripts.Utility.ErrorCategory.Server, false);
                }
            }
        }
    }
    #endregion

    public void CloseScene()
    {
        SceneManager.LoadScene(SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));

    }

    public void OnSystemError_Handler(Assets.scripts.Utility.ErrorCategory errorCategory)
    {
        // Ethernet errors go to the login scene; Server and Danger reload this scene, which runs
        // Start and the request again; the other categories only close the dialog.
        switch (errorCategory)
        {
            case Assets.scripts.Utility.ErrorCategory.Ethernet:
                SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
                break;

            case Assets.scripts.Utility.ErrorCategory.Server:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;

            case Assets.scripts.Utility.ErrorCategory.Danger:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;

            case Assets.scripts.Utility.ErrorCategory.Warning:
                break;

            case Assets.scripts.Utility.ErrorCategory.Printer:
                break;

            case Assets.scripts.Utility.ErrorCategory.Password:
                break;

            case Assets.scripts.Utility.ErrorCategory.Update:
                break;

            case Assets.scripts.Utility.ErrorCategory.Gift:
                break;

            case Assets.scripts.Utility.ErrorCategory.Settings:
                break;

            default:
                break;
        }
        _ErrorDialog.CloseError();
    }

    #region Keyboard
    private void Update()
    {
        // Keys are checked only on frames with a new key press, and they are ignored while
        // LockUserInput is set.
        if (Input.anyKeyDown)
        {
            KeyboardFunction();
        }
    }

    private void KeyboardFunction()
    {
        if (Static_RuntimeVariable.LockUserInput == true)
        {
            return;
        }

        if (Input.GetKeyDown(Key_Close))
        {
            CloseScene();
        }
    }
    #endregion
}
