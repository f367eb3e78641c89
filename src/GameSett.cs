using Static;
using Models;
using Assets.scripts.Utility;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Settings screen: loads retailer flags into toggles, picks and saves the receipt printer and its
/// link mode, and sends settings and password changes to the service.
/// </summary>
public class GameSett : MonoBehaviour
{
	[SerializeField]
	private popupScript _PopupMessageBox;

	[SerializeField]
	private ErrorMessageBox _ErrorDialog;

	[SerializeField]
	private ToggleButton CheckPrintTicket;

	[SerializeField]
	private ToggleButton CheckPrintCancel;

	[SerializeField]
	private ToggleButton CheckPrintClaim;

	[SerializeField]
	private ToggleButton CheckAutoClaim;

	[SerializeField]
	private ToggleButton CheckSoundUI;

	[SerializeField]
	private ToggleButton CheckSoundFX;

	[SerializeField]
	private ToggleButton checkAutoBet;

	[SerializeField]
	private ToggleButton checkAutoBetLocal;

	[SerializeField]
	private TMP_InputField txtOldPassword;

	[SerializeField]
	private TMP_InputField txtNewPassword;

	[SerializeField]
	private TMP_InputField txtNewPasswordRe;

	[SerializeField]
	private TMP_Dropdown printerDropdown;

	[SerializeField]
	private TMP_Dropdown dropdownMode;

	private Dictionary<string, string> _printerNameList;

	private Assets.scripts.Print.PrintHandler printController;

	/// <summary>
	/// Runs the printer connect first so the popup box is wired before any printer status arrives;
	/// the toggles and password fields are only touched when assigned, so a scene without them
	/// still loads.
	/// </summary>
	private void Start()
	{
		this.printController = UnityEngine.Object.FindObjectOfType<Assets.scripts.Print.PrintHandler>();
		if (this.printController != null)
		{
			this.printController.popupMsg = this._PopupMessageBox;
			this.printController.ConnectPrinter();
		}
		if (this.CheckPrintTicket != null)
		{
			this.RetrieveSettingsData();
		}
		if (this.txtOldPassword != null)
		{
			this.ClearPasswordField();
		}
		// The stored mode is "0" or "2" (see ModeChange), used here directly as the dropdown
		// index; a value beyond the option count or non-numeric text would not map cleanly.
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterMode))
		{
			string s = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterMode);
			this.dropdownMode.SetValueWithoutNotify(Convert.ToInt32(s));
		}
		else
		{
			this.dropdownMode.SetValueWithoutNotify(0);
		}
		
	}

	private void RetrieveSettingsData()
	{
		// checkAutoBet mirrors ShowAllDraw, while checkAutoBetLocal mirrors AutoBet; the two are
		// sent on different paths in SaveSettingsToDB.
		this.checkAutoBet.IsOn = Static_RuntimeVariable.Retailer_Data.ShowAllDraw;
		this.CheckPrintTicket.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintTicket;
		this.CheckPrintCancel.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintCancel;
		this.CheckPrintClaim.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintClaim;
		this.CheckAutoClaim.IsOn = Static_RuntimeVariable.Retailer_Data.AutoClaim;
		this.checkAutoBetLocal.IsOn = Static_RuntimeVariable.Retailer_Data.AutoBet;
		// The projected list is discarded, so this line changes nothing.
		this.printerDropdown.options.Select((TMP_Dropdown.OptionData option) => option.text).ToList<string>();
		string text = string.Empty;
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterAddress))
		{
			text = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
		}
		string text2 = string.Empty;
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterName))
		{
			text2 = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterName);
		}
		// With a saved address the dropdown shows only that one printer, keyed by its saved address;
		// SavePrinter then finds it through _printerNameList. With none, the dropdown is emptied
		// and SavePrinter returns early.
		if (!string.IsNullOrEmpty(text))
		{
			this._printerNameList = new Dictionary<string, string>();
			this._printerNameList.Add(text, text2);
			this.printerDropdown.options = new List<TMP_Dropdown.OptionData>
			{
				new TMP_Dropdown.OptionData
				{
					text = text2
				}
			};
			this.printerDropdown.value = 0;
			return;
		}
		this.printerDropdown.options = new List<TMP_Dropdown.OptionData>();
	}




	/// <summary>
	/// Dropdown index 0 means Bluetooth; any other index means USB and is stored as "2", the USB
	/// enum value, though Start reads the stored text back as a dropdown index.
	/// </summary>
	public void ModeChange(int selectedMode)
    {
		if(selectedMode == 0)
        {
			Static_PrinterVariable.CommunicationMode = Static_PrinterVariable.PrinterCommunicationMode.Bluetooth;
			ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterMode, "0");

		}
        else
        {
			Static_PrinterVariable.CommunicationMode = Static_PrinterVariable.PrinterCommunicationMode.USB;
			ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterMode, "2");
		}
	}

	public void ButtonClick_BackToGame()
	{
		if (Static_RuntimeVariable.SettingsFromLobby)
		{
			this.CloseSettings();
			return;
		}
		// Opened from a game rather than the lobby, so return to that game's scene by its type id.
		SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));
	}

	/// <summary>
	/// Bluetooth lists are returned at once; the other mode fills the dropdown later through
	/// PrinterListCallbackVoid. An empty or null result keeps the current options.
	/// </summary>
	public void SearchPrinterList()
	{
		if (this.printController == null)
		{
			return;
        }
        if (Static_PrinterVariable.CommunicationMode == Static_PrinterVariable.PrinterCommunicationMode.Bluetooth)
		{
			this._printerNameList = this.printController.PrinterList();
			if (this._printerNameList == null || this._printerNameList.Count < 1)
			{
				return;
			}
			List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
			// Options show the dictionary values, so SavePrinter must match on Value to recover
			// the key.
			foreach (KeyValuePair<string, string> keyValuePair in this._printerNameList)
			{
				list.Add(new TMP_Dropdown.OptionData
				{
					text = keyValuePair.Value
				});
			}
			this.printerDropdown.options = list;
			return;
		}
		this.printController.PrinterListCallback(new Action<Dictionary<string, string>>(this.PrinterListCallbackVoid));
	}

	/// <summary>
	/// Same fill as the Bluetooth branch of SearchPrinterList, run when the asynchronous list
	/// arrives.
	/// </summary>
	private void PrinterListCallbackVoid(Dictionary<string, string> returnList)
	{
		this._printerNameList = returnList;
		if (this._printerNameList == null || this._printerNameList.Count < 1)
		{
			return;
		}
		List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
		foreach (KeyValuePair<string, string> keyValuePair in this._printerNameList)
		{
			list.Add(new TMP_Dropdown.OptionData
			{
				text = keyValuePair.Value
			});
		}
		this.printerDropdown.options = list;

	}

	public void SavePrinter()
	{
		if (this.printerDropdown.options == null || this.printerDropdown.options.Count < 1)
		{
			return;
		}
		List<string> listAvailableStrings = (from option in this.printerDropdown.options
											 select option.text).ToList<string>();
		// Looks up the selected text among values; if no entry matches, FirstOrDefault yields a
		// pair with null key and value, which is passed on as is. Duplicate names resolve to the
		// first match.
		KeyValuePair<string, string> keyValuePair = this._printerNameList.FirstOrDefault((KeyValuePair<string, string> x) => x.Value == listAvailableStrings[this.printerDropdown.value]);
		if (this.printController != null)
		{
			this.printController.SavePrinterAddress(keyValuePair.Key, keyValuePair.Value);
		}
	}




	private void ClearPasswordField()
	{
		this.txtOldPassword.text = "";
		this.txtNewPassword.text = "";
		this.txtNewPasswordRe.text = "";
	}

	public void SaveSettings()
	{
		// Reads the toggle states now; the runtime data is only updated once the server confirms.
		base.StartCoroutine(this.SaveSettingsToDB(Static_RuntimeVariable.Common_Request, this.CheckPrintTicket.IsOn, this.CheckPrintCancel.IsOn, this.CheckPrintClaim.IsOn, this.CheckAutoClaim.IsOn, this.checkAutoBet.IsOn, this.checkAutoBetLocal.IsOn));
	}

	public void ChangePassword()
	{
		string text = this.txtOldPassword.text.Trim();
		string text2 = this.txtNewPassword.text.Trim();
		string text3 = this.txtNewPasswordRe.text.Trim();
		// All three fields are trimmed first, so whitespace-only input counts as blank. Checks run
		// in order: blank, mismatch, then minimum length of 5 after trimming.
		if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2) || string.IsNullOrEmpty(text3))
		{
			this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordBlank, ErrorSeverity.Danger);
			return;
		}
		if (text3 != text2)
		{
			this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordNotMatch, ErrorSeverity.Danger);
			return;
		}
		if (text2.Length < 5)
		{
			this._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordMinRequire, ErrorSeverity.Danger);
			return;
		}
		base.StartCoroutine(this.ChangePasswordApi(Static_RuntimeVariable.Common_Request, text, text2));
	}

	public void CloseSettings()
	{
		
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
	}

	public void TestPrintCheck()
	{
		
		if (this.printController != null)
		{
			this.printController.TestPrint();
		}
	}

	private IEnumerator SaveSettingsToDB(Common_Request Common_Request, bool IsPrintTicket, bool IsPrintCancel, bool IsPrintClaim, bool AutoClaim, bool AutoBet, bool AutoBetLocal)
	{
		// AutoBet here is the checkAutoBet toggle and travels in the JSON body as ShowAllDraw; the
		// other five flags go in the URL format in this fixed order, which must match the
		// placeholders of ServiceURL_RetailerSettUpdate.
		Common_Request.ShowAllDraw = AutoBet;
		byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Common_Request));
		string serviceUrl = string.Format(Static_ServiceVariable.ServiceURL_RetailerSettUpdate, new object[]
		{
			IsPrintTicket,
			IsPrintCancel,
			IsPrintClaim,
			AutoClaim,
			AutoBetLocal
		});
		using (UnityWebRequest www = UnityWebRequest.Get(serviceUrl))
		{
			www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
			www.downloadHandler = new DownloadHandlerBuffer();
			// A GET carrying a raw body: the request state goes in the body and the parameters in
			// the URL.
			www.uploadHandler = new UploadHandlerRaw(bytes);
			www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
			yield return www.SendWebRequest();
			if (www.error == null)
			{
				ResponseBase responseBase = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
				// Local state changes only on server success; on failure the toggles keep the
				// user's choice while Retailer_Data keeps the old values.
				if (responseBase.Status)
				{
					Static_RuntimeVariable.Retailer_Data.IsPrintTicket = this.CheckPrintTicket.IsOn;
					Static_RuntimeVariable.Retailer_Data.IsPrintCancel = this.CheckPrintCancel.IsOn;
					Static_RuntimeVariable.Retailer_Data.IsPrintClaim = this.CheckPrintClaim.IsOn;
					Static_RuntimeVariable.Retailer_Data.AutoClaim = this.CheckAutoClaim.IsOn;
					Static_RuntimeVariable.Retailer_Data.ShowAllDraw = this.checkAutoBet.IsOn;
					Static_RuntimeVariable.Common_Request.ShowAllDraw = this.checkAutoBet.IsOn;
					Static_RuntimeVariable.Retailer_Data.AutoBet = AutoBetLocal;
					this._PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Success);
				}
				else
				{
					this._PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Warning);
				}
				responseBase = null;
			}
			else if (www.isNetworkError)
			{
				this._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
			}
			else
			{
				this._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
			}
		}
	}

	private IEnumerator ChangePasswordApi(Common_Request Common_Request, string OldPassword, string NewPassword)
	{
		// The passwords travel in the body beside the request's fields, not in the URL.
		Newtonsoft.Json.Linq.JObject body = Newtonsoft.Json.Linq.JObject.FromObject(Common_Request);
		body["OldPassword"] = OldPassword;
		body["NewPassword"] = NewPassword;
		byte[] bytes = new UTF8Encoding().GetBytes(body.ToString(Formatting.None));
		string serviceUrl = Static_ServiceVariable.ServiceURL_RetailerPasswordChange;
		using (UnityWebRequest www = UnityWebRequest.Get(serviceUrl))
		{
			www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
			www.downloadHandler = new DownloadHandlerBuffer();
			www.uploadHandler = new UploadHandlerRaw(bytes);
			www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
			yield return www.SendWebRequest();
			if (www.error == null)
			{
				ResponseBase responseBase = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
				// Fields are cleared only on success, so a rejected attempt can be corrected in
				// place.
				if (responseBase.Status)
				{
					this.ClearPasswordField();
					this._PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Success);
				}
				else
				{
					this._PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Warning);
				}
				responseBase = null;
			}
			else if (www.isNetworkError)
			{
				this._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
			}
			else
			{
				this._ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
			}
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
		// The close key is ignored while input is locked.
		if (Static_RuntimeVariable.LockUserInput)
		{
			return;
		}
		if (Input.GetKeyDown(Static_Keyboard.Key_Close))
		{
			this.CloseSettings();
		}
	}
}
