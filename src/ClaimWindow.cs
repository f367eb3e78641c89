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

/// <summary>
/// Claim and cancel panel: takes a ticket number typed or scanned, calls the service, refreshes the
/// balance and prints a receipt when a printer exists.
/// </summary>
public class ClaimWindow : MonoBehaviour
{

	[SerializeField]
	public InputField _BarcodeField;

	private GameController gameController;

	[SerializeField]
	private Button StartStopBtn;

	[SerializeField]
	private QRCodeDecodeController e_qrController;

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
        base.gameObject.SetActive(IsActive);
        if (base.gameObject.activeInHierarchy)
        {
            this._BarcodeField.text = string.Empty;
            this._BarcodeField.Select();
            this._BarcodeField.ActivateInputField();
        }
        // Looked up on every toggle; the claim and cancel coroutines use it without a null check.
        this.gameController = UnityEngine.Object.FindObjectOfType<GameController>();
        if (IsActive && this.e_qrController != null && !this.e_qrController.e_DeviceController.isPlaying)
        {
            this.e_qrController.Reset();
            this.e_qrController.StartWork();
        }
        else if (!IsActive && this.e_qrController != null)
        {
            this.e_qrController.StopWork();
        }
    }

    private void Update()
    {
        if (Input.anyKeyDown)
        {
            this.KeyboardFunction();
        }
    }

    private void KeyboardFunction()
    {
        if (!base.gameObject.activeInHierarchy)
        {
            return;
        }
        // Close is handled before the input-lock check, so the window can always be closed.
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            this.ToggleWindow(false);
        }
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        if (Input.GetKeyDown(Static_Keyboard.Key_Barcode))
        {
            // Reached only while active, so this key only closes the window.
            this.ToggleWindow(!base.gameObject.activeInHierarchy);
        }
        if (Input.GetKeyDown(Static_Keyboard.Key_Claim))
        {
            this.ClaimProcess();
        }
        if (Input.GetKeyDown(Static_Keyboard.Key_CancelTicket))
        {
            this.CancelProcess();
        }
    }

    public void ClaimProcess()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        int num = 0;
        // Non-numeric, empty or out-of-int-range text parses to 0 and is rejected, so ticket 0 can
        // never be claimed.
        int.TryParse(this._BarcodeField.text.Trim(), out num);
        if (num == 0)
        {
            this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }
        base.StartCoroutine(this.ClaimTicket(num));
    }

    public void CancelProcess()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        int num = 0;
        int.TryParse(this._BarcodeField.text.Trim(), out num);
        if (num == 0)
        {
            this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_InputBarcode, ErrorSeverity.Warning);
            return;
        }
        base.StartCoroutine(this.CancelTicket(num));
    }

    private IEnumerator ClaimTicket(int TicketID)
    {
        byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        // The AutoClaim flag is sent as the second URL argument alongside the ticket id.
        string serviceUrl = string.Format(Static_ServiceVariable.ServiceURL_TicketClaim, TicketID.ToString(), Static_RuntimeVariable.Retailer_Data.AutoClaim);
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
                if (returnedResult.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = returnedResult.Balance;
                    // Balance is first stored from the response, then the bar redraws; 0 is passed
                    // as the argument.
                    this.gameController._HealthBar.RefreshBalance(0);
                    this._PopupMessageBox.ShowPopup(returnedResult.Message, ErrorSeverity.Success);
                    if (this.gameController.printController !=null)
                    {
                        // DrawTime and ClaimTime arrive as strings and are parsed with the current
                        // culture; an unparsable value throws and stops the coroutine after the
                        // balance is already updated.
                        this.gameController.printController.PrintClaim(returnedResult.DrawName, TicketID, returnedResult.GameID, Convert.ToDateTime(returnedResult.DrawTime), returnedResult.PlayAmt, returnedResult.ClaimAmt, Convert.ToDateTime(returnedResult.ClaimTime));
                    }
                    returnedResult = null;
                    serviceUrl = null;
                    bytes = null;
                }
                else
                {
                    this._PopupMessageBox.ShowPopup(returnedResult.Message, ErrorSeverity.Warning);
                    returnedResult = null;
                    serviceUrl = null;
                    bytes = null;
                }
            }
            else
            {
                if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    this.gameController._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
                }
                else
                {
                    this.gameController._ErrorDialog.ShowError(Static_FixedVariable.Message_TicketClaimError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
                }
            }
        }
    }

    private IEnumerator CancelTicket(int TicketID)
    {
        byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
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
                if (returnedResult.Status)
                {
                    Static_RuntimeVariable.Retailer_Data.Balance = returnedResult.Balance;
                    this.gameController._HealthBar.RefreshBalance(0);
                    if (this.gameController.printController != null)
                    {
                        this.gameController.printController.PrintCancel(returnedResult.DrawName, TicketID, returnedResult.GameID, Convert.ToDateTime(returnedResult.DrawTime), returnedResult.PlayAmt, Convert.ToDateTime(returnedResult.CancelTime));
                    }
                    this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelSuccedded, ErrorSeverity.Success);
                }
                else
                {
                    // Any server refusal shows the fixed not-allowed message; the server's own
                    // Message is not shown here.
                    this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_CancelNotAllowed, ErrorSeverity.Warning);
                }
                returnedResult = null;
                serviceUrl = null;
                bytes = null;
            }
            else
            {
                // Unlike claim, network and server errors both show only a popup, not the error
                // dialog.
                this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_TicketCancelError, ErrorSeverity.Danger);
            }
        }
    }

    /// <summary>
    /// Toggles the camera; the field is cleared in both directions so an old code is not claimed by
    /// mistake.
    /// </summary>
    public void StarStopCaptureBarcode()
    {
        if (this.e_qrController == null)
        {
            return;
        }
        this._BarcodeField.text = string.Empty;
        if (this.e_qrController.e_DeviceController.isPlaying)
        {
            this.e_qrController.StopWork();
            if (this.scanLineObj != null)
            {
                this.scanLineObj.SetActive(false);
            }
            this.StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
            return;
        }
        this.e_qrController.Reset();
        this.e_qrController.StartWork();
        if (this.scanLineObj != null)
        {
            this.scanLineObj.SetActive(true);
        }
        this.StartStopBtn.GetComponentInChildren<Text>().text = "stop capture";
    }

    /// <summary>
    /// Fills the field with the decoded text and stops scanning; claim or cancel still needs a
    /// separate action.
    /// </summary>
    public void CameraCaptureFinished(string dataText)
    {
        this._BarcodeField.text =  dataText;
        if (this.scanLineObj != null)
        {
            this.scanLineObj.SetActive(false);
        }
        if (this.e_qrController != null)
        {
            this.e_qrController.StopWork();
        }
        this.StartStopBtn.GetComponentInChildren<Text>().text = "start capture";
    }
}
