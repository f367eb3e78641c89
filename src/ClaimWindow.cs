/*
 * Lets an operator enter or scan a ticket number and then claim or cancel that ticket through the
 * web service. Key presses handled in Update, or UI calls, reach ClaimProcess and CancelProcess.
 * These parse the barcode field and start a coroutine that sends the shared Common_Request body to
 * a ticket URL. A successful reply updates the retailer balance in Static_RuntimeVariable,
 * refreshes the game's health bar and prints a slip when a print controller exists. The QR camera
 * writes into the same field, so typed and scanned numbers share one flow. ToggleWindow has to run
 * before a reply arrives, because it is where the GameController used by the coroutines is found.
 */
using System;
using System.Collections;
using Assets.scripts.Games;
using Static;
using Models;
using QRCode;
using Assets.scripts.Utility;
using Newtonsoft.Json;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClaimWindow : MonoBehaviour
{

	/// <summary>
	/// Holds the ticket number, typed or written by CameraCaptureFinished; both request paths parse
	/// it only after trimming.
	/// </summary>
	[SerializeField]
	public InputField _BarcodeField;

	/// <summary>
	/// Set only in ToggleWindow; the claim and cancel coroutines read its health bar, print
	/// controller and error dialog from it.
	/// </summary>
	private GameController gameController;

	/// <summary>
	/// Its child Text label names the next action, switching between start capture and stop
	/// capture.
	/// </summary>
	[SerializeField]
	private Button StartStopBtn;

	/// <summary>
	/// Optional: with none assigned, the camera is never started or stopped and
	/// StarStopCaptureBarcode returns at once.
	/// </summary>
	[SerializeField]
	private QRCodeDecodeController e_qrController;

	/// <summary>
	/// Optional overlay, shown only while the camera scans.
	/// </summary>
	[SerializeField]
	private GameObject scanLineObj;

	[SerializeField]
	private popupScript _PopupMessageBox;

    private void Start()
    {
        
    }

    /// <summary>
    /// The field is reset and focused on open so a scanner's keystrokes land there; the camera
    /// starts only on open and when not already running, and stops on close.
    /// </summary>
    public void ToggleWindow(bool IsActive)
    {
        gameObject.SetActive(IsActive);
        // activeInHierarchy is read after SetActive, so the field is reset only when the window
        // and all its parents are now visible.
        if (gameObject.activeInHierarchy)
        {
            _BarcodeField.text = string.Empty;
            _BarcodeField.Select();
            _BarcodeField.ActivateInputField();
        }
        gameController = FindObjectOfType<GameController>();
        // isPlaying keeps a running camera from being restarted; on each start, Reset runs before
        // StartWork.
        if (IsActive && e_qrController != null && !e_qrController.e_DeviceController.isPlaying)
        {
            e_qrController.Reset();
            e_qrController.StartWork();
        }
        else if (!IsActive && e_qrController != null)
        {
            // Closing stops the camera whether or not it was playing.
            e_qrController.StopWork();
        }
    }

    private void Update()
    {
        // anyKeyDown skips frames with no new key press before the individual key checks run.
        if (Input.anyKeyDown)
        {
            KeyboardFunction();
        }
    }

    private void KeyboardFunction()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // The close key is checked before the input lock, so it closes the window even while input
        // is locked. The method does not return after closing, so the later keys are still checked
        // in the same frame.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            ToggleWindow(false);
        }
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        // Reached only while the window is active, so this toggle normally closes it.
        if (Input.GetKeyDown(Static_Keyboard.Key_Barcode))
        {
            ToggleWindow(!gameObject.activeInHierarchy);
        }
        if (Input.GetKeyDown(Static_Keyboard.Key_Claim))
        {
            ClaimProcess();
        }
        if (Input.GetKeyDown(Static_Keyboard.Key_CancelTicket))
        {
            CancelProcess();
        }
    }

    public void ClaimProcess()
    {
        // The same lock as the keyboard path, so button presses are also ignored while input is
        // locked.
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        // TryParse leaves 0 on failure, so empty, non-numeric or out-of-range text and a literal 0
        // all end at the prompt below. For example, " 123 " trims to 123 and proceeds, while "12a"
        // gives 0. Any other value, negatives included, starts the request.
        int.TryParse(_BarcodeField.text.Trim(), out int ticketID);
        if (ticketID == 0)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }
        // Nothing blocks a second press while a request is in flight, so each press starts its own
        // coroutine.
        StartCoroutine(ClaimTicket(ticketID));
    }

    public void CancelProcess()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        // Same parsing rule as ClaimProcess: only a nonzero parsed number reaches CancelTicket.
        int.TryParse(_BarcodeField.text.Trim(), out int ticketID);
        if (ticketID == 0)
        {
            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }
        StartCoroutine(CancelTicket(ticketID));
    }

    private IEnumerator ClaimTicket(int TicketID)
    {
        // The body is the shared Common_Request serialized to JSON and UTF-8 encoded; the ticket
        // number travels only in the URL.
        byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        // The format receives the ticket ID and the retailer's AutoClaim flag; a bool formats as
        // True or False, so ticket 123 with AutoClaim on supplies "123" and "True".
        string serviceUrl = string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);
        using (UnityWebRequest www = UnityWebRequest.Get(serviceUrl))
        {
            // UnityWebRequest.timeout is in seconds; the buffer handler keeps the reply text so it
            // can be deserialized below.
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bytes);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            // A null error means the transfer and HTTP status succeeded; the service's own Status
            // flag then decides between success and a refusal message.
            if (www.error == null)
            {
                TicketClaim_Response returnedResult = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                if (returnedResult.Status)
                {
                    // The stored balance is replaced with the server's value before the health bar
                    // refreshes, so the bar reads the new figure.
                    Static_RuntimeVariable.Retailer_Data.Balance = returnedResult.Balance;
                    gameController._HealthBar.RefreshBalance(0);
                    _PopupMessageBox.ShowPopup(returnedResult.Message, ErrorSeverity.Success);
                    // Without a print controller the slip is skipped, but the success popup has
                    // already shown.
                    if (gameController.printController !=null)
                    {
                        gameController.printController.PrintClaim(returnedResult.DrawName, TicketID, returnedResult.GameID, Convert.ToDateTime(returnedResult.DrawTime), returnedResult.PlayAmt, returnedResult.ClaimAmt, Convert.ToDateTime(returnedResult.ClaimTime));
                    }
                }
                else
                {
                    _PopupMessageBox.ShowPopup(returnedResult.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                // ConnectionError shows the network-issue dialog; any other failure, such as an
                // HTTP error status, shows the claim-error dialog, with the error text passed
                // through TruncateLongString with a limit of 100.
                if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    gameController._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
                }
                else
                {
                    gameController._ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
                }
            }
        }
    }

    private IEnumerator CancelTicket(int TicketID)
    {
        byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        // Unlike the claim URL, only the ticket ID is formatted in.
        string serviceUrl = string.Format(Static_ServiceVariable.ServiceURL_TicketCancel, TicketID.ToString());
        using (UnityWebRequest www = UnityWebRequest.Get(serviceUrl))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(bytes);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            yield return www.SendWebRequest();
            if (www.error == null)
            {
                TicketClaim_Response returnedResult = JsonConvert.DeserializeObject<TicketClaim_Response>(www.downloadHandler.text);
                // On success the popup uses a fixed message rather than the server's, and printing
                // happens before it shows.
                if (returnedResult.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = returnedResult.Balance;
                    gameController._HealthBar.RefreshBalance(0);
                    if (gameController.printController != null)
                    {
                        gameController.printController.PrintCancel(returnedResult.DrawName, TicketID, returnedResult.GameID, Convert.ToDateTime(returnedResult.DrawTime), returnedResult.PlayAmt, Convert.ToDateTime(returnedResult.CancelTime));
                    }
                    _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelSuccedded, ErrorSeverity.Success);
                }
                else
                {
                    // Every refusal maps to the fixed cancel-not-allowed message; the server's
                    // text is not shown.
                    _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelNotAllowed, ErrorSeverity.Warning);
                }
            }
            else
            {
                // Network and HTTP failures alike end in this one popup, not the error dialog that
                // ClaimTicket uses.
                _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketCancelError, ErrorSeverity.Danger);
            }
        }
    }

    /// <summary>
    /// Flips the camera between running and stopped based on isPlaying, and clears the barcode
    /// field either way so an old number is not reused.
    /// </summary>
    public void StarStopCaptureBarcode()
    {
        if (e_qrController == null)
        {
            return;
        }
        _BarcodeField.text = string.Empty;
        if (e_qrController.e_DeviceController.isPlaying)
        {
            e_qrController.StopWork();
            if (scanLineObj != null)
            {
                scanLineObj.SetActive(false);
            }
            // The label names the next action, so after stopping it offers start capture.
            StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
            return;
        }
        e_qrController.Reset();
        e_qrController.StartWork();
        if (scanLineObj != null)
        {
            scanLineObj.SetActive(true);
        }
        StartStopBtn.GetComponentInChildren<Text>().text = "stop capture";
    }

    /// <summary>
    /// Replaces the field with the decoded text and then stops scanning, so one scan yields one
    /// number. The label goes back to start capture to match the stopped camera. The text is not
    /// trimmed here; ClaimProcess and CancelProcess trim it when parsing.
    /// </summary>
    public void CameraCaptureFinished(string dataText)
    {
        _BarcodeField.text =  dataText;
        if (scanLineObj != null)
        {
            scanLineObj.SetActive(false);
        }
        if (e_qrController != null)
        {
            e_qrController.StopWork();
        }
        StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
    }
}
