/*
 * Runs the retailer ticket screen. Tabs, buttons and the Close key start coroutines that serialize
 * the shared Common_Request to a UTF-8 JSON body, attach it to a GET on a service URL filled by
 * string.Format, and then bind rows to a grid, overwrite the cached retailer balance, show a popup
 * or print through the PrintHandler looked up in Start. The public SelectedTicketID gates the
 * single-ticket actions, with 0 meaning no ticket. Request failures open the error dialog, and
 * OnSystemError_Handler maps an error category to the login scene, a scene reload or just closing
 * the dialog.
 */
using Assets.scripts.Print;
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class TicketDetails : MonoBehaviour
{
    // GENERAL
    [SerializeField] private popupScript _PopupMessageBox;
    /// <summary>
    /// Shows request failures with a message, severity, button label and category.
    /// </summary>
    [SerializeField] private ErrorMessageBox _ErrorDialog;
    /// <summary>
    /// Ticket list grid; its Data is also where DetailsTicketForReprint reads a ticket's header
    /// fields.
    /// </summary>
    [SerializeField] private TicketGridAdapter _TicketGrid;
    [SerializeField] private ResultHistory _ResultWindow;
    [SerializeField] private RetailerReport _ReportWindow;
    [SerializeField] private TicketItemDetails _DetailsWindow;
    /// <summary>
    /// Whatever is serialized here is replaced in Start by the PrintHandler found in the scene.
    /// </summary>
    [SerializeField] private PrintHandler printController;

    /// <summary>
    /// Point log grid filled by LoadLogData, newest entry first.
    /// </summary>
    [SerializeField] private PointLogGridAdapter grid;

    // UI_TAB
    [SerializeField] private List<Rules> RulePanelList;
    [SerializeField] private TabController _tabController;

    /// <summary>
    /// 0 means no ticket is selected; print, details, claim and cancel return without doing
    /// anything while it is 0.
    /// </summary>
    public int SelectedTicketID = 0;

    /// <summary>
    /// Loads the content of the selected tab: 0 results, 1 unclaimed tickets (only with a ticket
    /// grid assigned), 3 the report. Index 2 and any other index load nothing.
    /// </summary>
    public void TabLoad()
    {
        switch (_tabController.selectedIndex)
        {
            case 0:
                ButtonClick_ShowResult();
                break;
            case 1:
                if (_TicketGrid != null)
                {
                    StartCoroutine(CollectTicketList(true));
                }
                break;
            case 2:
                break;
            case 3:
                ButtonClick_ShowReport();
                break;
        }
    }

    // Use this for initialization

    public void Start()
    {
        // FindObjectOfType yields null when the scene has no PrintHandler; claim and cancel then
        // skip printing but still update the balance and show popups.
        printController = FindObjectOfType<PrintHandler>();
        if (printController != null)
        {
            printController.popupMsg = _PopupMessageBox;
            printController.ConnectPrinter();
        }

        // Panels are compared by game type, so several panels with the same type all stay visible
        // and an unmatched type hides every panel.
        foreach (Rules rule in RulePanelList)
        {
            if (rule.rulesTabType == Static_RuntimeVariable.SelectedGameType)
            {
                rule.gameObject.SetActive(true);
            }
            else
            {
                rule.gameObject.SetActive(false);
            }
        }

    }

    public void ButtonClick_BackToGame()
    {
        // The scene name comes from the selected game type's integer value.
        SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));
    }

    public void Event_BackToSelectionScene()
    {
        // The same lock also makes KeyboardFunction ignore keys.
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
    }

    public void ButtonClick_PrintTicket()
    {
        if (SelectedTicketID == 0)
        {
            return;
        }

        // The reprint goes back to the server for the ticket's items instead of printing only what
        // the grid shows.
        StartCoroutine(DetailsTicketForReprint(SelectedTicketID));
    }

    public void ButtonClick_ShowReport()
    {
        _ReportWindow.ShowReport(0);
    }

    public void ButtonClick_ShowResult()
    {
        _ResultWindow.ShowResultWindow();
    }

    public void ButtonClick_DetailsTicket()
    {
        if (SelectedTicketID == 0)
        {
            return;
        }

        _DetailsWindow.ShowWindow(SelectedTicketID);
    }

    public void ButtonClick_ClaimTicket()
    {
        if (SelectedTicketID == 0)
        {
            return;
        }

        StartCoroutine(ClaimTicket(SelectedTicketID));
    }

    public void ButtonClick_AllClaimTicket()
    {
        // No ticket id goes into this request, so it runs without a selection.
        StartCoroutine(ClaimTicketAll());
    }

    public void ButtonClick_LoadAllTicket()
    {
        // false asks for all tickets, whereas tab 1 in TabLoad passes true for unclaimed only.
        StartCoroutine(CollectTicketList(false));
    }

    public void ButtonClick_CancelTicket()
    {
        if (SelectedTicketID == 0)
        {
            return;
        }

        StartCoroutine(CancelTicket(SelectedTicketID));
    }

    public void ButtonClick_ShowLogData()
    {
        // Always today's date from the local clock.
        StartCoroutine(LoadLogData(System.DateTime.Now));
    }

    /// <summary>
    /// Fetches today's tickets and rebinds _TicketGrid. The template is filled with today's local
    /// date in year-month-day form as {0} and UnclaimOnly as {1}, which string.Format writes as
    /// "True" or "False".
    /// </summary>
    public IEnumerator CollectTicketList(bool UnclaimOnly)
    {
        // UploadHandlerRaw attaches this body to the GET request; every request in this class
        // sends the same Common_Request.
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_RetailerTicketList;
        string targetURL = string.Format(getURL, System.DateTime.Now.Date.ToString("yyyy-MM-dd"), UnclaimOnly);

        using (UnityWebRequest www = UnityWebRequest.Get(targetURL))
        {
            // UnityWebRequest.timeout counts seconds; 0 would mean no timeout.
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            // The coroutine resumes here once the request finishes or fails; the using block
            // disposes the request afterwards.
            yield return www.SendWebRequest();

            // UnityWebRequest also reports HTTP error statuses through error, so those land in the
            // non-network branch below, not here.
            if (www.error == null)
            {
                RetailerTicketList_Response resultData = JsonConvert.DeserializeObject<RetailerTicketList_Response>(www.downloadHandler.text);
                // When Status is false the grid keeps its old rows and no message is shown.
                if (resultData.Status)
                {
                    // An empty list rebinds too, so no row from an earlier load stays on the
                    // grid. Rows are shown newest first by TicketID.
                    if (resultData.datalist != null)
                    {
                        // BIND TO GRID
                        _TicketGrid.BindDataToGrid(resultData.datalist.OrderByDescending(x => x.TicketID).ToList());
                    }
                }
            }
            else
            {
                // Connection failures get Danger with category Ethernet, which
                // OnSystemError_Handler maps to the login scene; other errors get a Warning, a
                // category the handler only closes. The error text is cut to 100 characters.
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
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketDataLoad,
                        Static_Function.TruncateLongString(www.error, 100),
                        ErrorSeverity.Warning,
                        "Reload",
                        ErrorCategory.Warning);
                }
            }
        }
    }

    /// <summary>
    /// Claims one ticket: {0} is the ticket id and {1} the retailer's AutoClaim setting. On success
    /// the server's Balance replaces the cached balance, the server message shows as a success, and
    /// with a printer handler a claim slip prints, its draw and claim times parsed by
    /// Convert.ToDateTime under the current culture.
    /// </summary>
    private IEnumerator ClaimTicket(int TicketID)
    {
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_TicketClaim;
        string targetURL = string.Format(getURL, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);

        using (UnityWebRequest www = UnityWebRequest.Get(targetURL))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                TicketClaim_Response resultData = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                {
                    if (resultData.Status)
                    {
                        Static_RuntimeVariable.Retailer_Data.Balance = resultData.Balance;

                        _PopupMessageBox.ShowPopup(resultData.Message, ErrorSeverity.Success);

                        if (printController != null)
                        {
                            printController.PrintClaim(resultData.DrawName, TicketID, resultData.GameID, Convert.ToDateTime(resultData.DrawTime), resultData.PlayAmt, resultData.ClaimAmt, 
                                Convert.ToDateTime(resultData.ClaimTime));
                        }
                    }
                    else
                    {
                        // A refused claim changes nothing locally; only the server message is
                        // shown.
                        _PopupMessageBox.ShowPopup(resultData.Message, ErrorSeverity.Warning);
                    }
                }
            }
            else
            {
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
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError,
                        Static_Function.TruncateLongString(www.error, 100),
                        ErrorSeverity.Warning,
                        "Reload",
                        ErrorCategory.Warning);
                }
            }
        }
    }

    /// <summary>
    /// Sends one claim-all request. string.Format with no arguments returns the template unchanged.
    /// Unlike the single claim, success prints nothing; it only updates the balance and shows the
    /// message.
    /// </summary>
    private IEnumerator ClaimTicketAll()
    {
        string getURL = Static_ServiceVariable.ServiceURL_TicketClaimAll;
        string targetURL = string.Format(getURL);

        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        using (UnityWebRequest www = UnityWebRequest.Get(targetURL))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                TicketClaim_Response resultData = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                {
                    // A refused claim shows its message as a warning and keeps the balance.
                    if (resultData != null && resultData.Status)
                    {
                        Static_RuntimeVariable.Retailer_Data.Balance = resultData.Balance;
                        _PopupMessageBox.ShowPopup(resultData.Message, ErrorSeverity.Success);
                    }
                    else if (resultData != null)
                    {
                        _PopupMessageBox.ShowPopup(resultData.Message, ErrorSeverity.Warning);
                    }
                }
            }
            else
            {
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
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError,
                        Static_Function.TruncateLongString(www.error, 100),
                        ErrorSeverity.Warning,
                        "Reload",
                        ErrorCategory.Warning);
                }
            }
        }
    }

    /// <summary>
    /// Cancels one ticket, with its id as {0}. The reply is read as a TicketClaim_Response, whose
    /// CancelTime feeds the cancel slip, and the slip prints before the fixed success message
    /// appears.
    /// </summary>
    private IEnumerator CancelTicket(int TicketID)
    {
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_TicketCancel;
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
                TicketClaim_Response resultData = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                {
                    if (resultData.Status)
                    {
                        Static_RuntimeVariable.Retailer_Data.Balance = resultData.Balance;
                        if (printController != null)
                        {
                            printController.PrintCancel(resultData.DrawName, TicketID, resultData.GameID, Convert.ToDateTime(resultData.DrawTime), resultData.PlayAmt, Convert.ToDateTime(resultData.CancelTime));
                        }

                        _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelSuccedded, ErrorSeverity.Success);
                    }
                    else
                    {
                        _PopupMessageBox.ShowPopup(resultData.Message, ErrorSeverity.Warning);
                    }
                }
            }
            else
            {
                // Any request error, network or HTTP, only gets a Danger popup here: no error
                // dialog and no scene change.
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketCancelError, ErrorSeverity.Danger);
            }
        }
    }

    /// <summary>
    /// Builds a reprint from two sources: the header (game, draw, times, sale point, game type)
    /// from the row with this id in _TicketGrid.Data, and the item lines from the server. A false
    /// Status ends the coroutine without a message.
    /// </summary>
    private IEnumerator DetailsTicketForReprint(int TicketID)
    {
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_RetailerTicketDetails;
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
                RetailerTicketDetails_Response ReturnData = JsonConvert.DeserializeObject<RetailerTicketDetails_Response>(www.downloadHandler.text);

                if (!ReturnData.Status)
                {
                    yield break;
                }

                var ticketHeader = _TicketGrid.Data.FirstOrDefault(x => x.TicketID == TicketID);

                // Each item's point is converted to decimal to fit the print's detail type.
                List<TicketPost_Request.TicketDetails> resultDetails = ReturnData.datalist.Select(x => new TicketPost_Request.TicketDetails
                {
                    Item = x.Item,
                    Point = Convert.ToDecimal(x.Point)
                }).ToList();

                // Stays true, meaning no horse names, for every game but LCHorse.
                bool noHorseResult = true;

                // This choice follows the game type selected at runtime, while the print's
                // GameType comes from the ticket row's GameTypeID.
                if (Static_RuntimeVariable.SelectedGameType == GameType.LCHorse)
                {
                    resultDetails.ForEach(x =>
                    {
                        // Item "3" becomes "3-" followed by what GetHorseNameByResult returns for
                        // "3".
                        x.Item = x.Item + "-" + Static_Function.GetHorseNameByResult(x.Item);
                    });
                    noHorseResult = false;
                }

                printController.PrintTicket(ticketHeader.GameName, ticketHeader.GameID, ticketHeader.DrawTime, ticketHeader.TicketTime, 
                    ticketHeader.SalePoint, resultDetails, ticketHeader.TicketID.ToString(), true, noHorseResult, (GameType)ticketHeader.GameTypeID);
            }
            else
            {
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
                    // Category Server makes OnSystemError_Handler reload the current scene, unlike
                    // the Warning category used by the list and claim errors.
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
    /// Loads the point log for logDate, written in year-month-day form as {0}, and binds it newest
    /// DnT first. A false Status leaves the grid as it was.
    /// </summary>
    public IEnumerator LoadLogData(DateTime logDate)
    {
        byte[] _body = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

        string getURL = Static_ServiceVariable.ServiceURL_PointLogList;
        string targetURL = string.Format(getURL, logDate.ToString("yyyy-MM-dd"));

        using (UnityWebRequest www = UnityWebRequest.Get(targetURL))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_body);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();

            if (www.error == null)
            {
                PointLogList_Response resultData = JsonConvert.DeserializeObject<PointLogList_Response>(www.downloadHandler.text);

                if (resultData.Status)
                {
                    grid.BindDataToGrid(resultData.datalist.OrderByDescending(x => x.DnT).ToList());

                }
            }
            else
            {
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
                    _ErrorDialog.ShowError(Static_FixedVariable.Message_PointLogLoad,
                        Static_Function.TruncateLongString(www.error, 100),
                        ErrorSeverity.Warning,
                        "Reload",
                        ErrorCategory.Server);
                }
            }
        }
    }

    /// <summary>
    /// Ethernet loads the login scene, Server and Danger reload the active scene, and every other
    /// category only closes the dialog. CloseError runs in every case; LoadScene takes effect on a
    /// later frame, so the dialog is still there to close.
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

    void Update()
    {
        // anyKeyDown skips frames with no new key press before the specific key is checked.
        if (Input.anyKeyDown)
        {
            KeyboardFunction();
        }
    }

    void KeyboardFunction()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }

        // Each Close press closes one window, checked in the order report, results, details; only
        // when none is open does it return to the game scene. With report and details open, three
        // presses close the report, then the details, then leave.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            if (_ReportWindow.gameObject.activeInHierarchy)
            {
                _ReportWindow.CloseWindow();
            }
            else if (_ResultWindow.gameObject.activeInHierarchy)
            {
                _ResultWindow.CloseWindow();
            }
            else if (_DetailsWindow.gameObject.activeInHierarchy)
            {
                _DetailsWindow.CloseWindow();
            }
            else if (!_ReportWindow.gameObject.activeInHierarchy && !_ResultWindow.gameObject.activeInHierarchy && !_DetailsWindow.gameObject.activeInHierarchy)
            {
                ButtonClick_BackToGame();
            }
        }
    }

}
