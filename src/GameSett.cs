/*
 * Drives the settings screen. It shows the retailer's print, claim and bet flags as toggles, picks
 * and saves a receipt printer, sets the printer link mode, and sends settings and password changes
 * to the web service. Start gives the scene's PrintHandler the popup, connects the printer, then
 * fills the toggles and printer list from Static_RuntimeVariable.Retailer_Data and ZPlayerPrefs.
 * The printer list lives in _printerNameList, mapping address to display name; the dropdown shows
 * only names, and SavePrinter maps the chosen name back to its address. Server calls change the
 * shared Retailer_Data only after the service reports success.
 */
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

	/// <summary>
	/// Bound to ShowAllDraw, not AutoBet, and sent in the request body rather than the URL.
	/// </summary>
	[SerializeField]
	private ToggleButton checkAutoBet;

	/// <summary>
	/// Bound to Retailer_Data.AutoBet and sent as the last URL argument.
	/// </summary>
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

	/// <summary>
	/// Index 0 means Bluetooth; ModeChange treats any other index as USB.
	/// </summary>
	[SerializeField]
	private TMP_Dropdown dropdownMode;

	/// <summary>
	/// Key is the printer address and value its display name; it stays null until
	/// RetrieveSettingsData finds a saved address or a search returns.
	/// </summary>
	private Dictionary<string, string> _printerNameList;

	/// <summary>
	/// Found in Start; every printer action is skipped when the scene has none.
	/// </summary>
	private Assets.scripts.Print.PrintHandler printController;

	private void Start()
	{
		printController = FindObjectOfType<Assets.scripts.Print.PrintHandler>();
		if (printController != null)
		{
			printController.popupMsg = _PopupMessageBox;
			printController.ConnectPrinter();
		}
		// CheckPrintTicket and txtOldPassword act as markers: the settings and password parts load
		// only when those fields are assigned in this scene.
		if (CheckPrintTicket != null)
		{
			RetrieveSettingsData();
		}
		if (txtOldPassword != null)
		{
			ClearPasswordField();
		}
		// The saved mode string is parsed as the dropdown index. SetValueWithoutNotify does not
		// call ModeChange, so nothing is written back. With no saved value, index 0 is shown.
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterMode))
		{
			string printerMode = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterMode);
			dropdownMode.SetValueWithoutNotify(Convert.ToInt32(printerMode));
		}
		else
		{
			dropdownMode.SetValueWithoutNotify(0);
		}
		
	}

	private void RetrieveSettingsData()
	{
		// Copies each flag from Retailer_Data to its toggle; the saved printer address and name
		// below each default to empty when absent.
		checkAutoBet.IsOn = Static_RuntimeVariable.Retailer_Data.ShowAllDraw;
		CheckPrintTicket.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintTicket;
		CheckPrintCancel.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintCancel;
		CheckPrintClaim.IsOn = Static_RuntimeVariable.Retailer_Data.IsPrintClaim;
		CheckAutoClaim.IsOn = Static_RuntimeVariable.Retailer_Data.AutoClaim;
		checkAutoBetLocal.IsOn = Static_RuntimeVariable.Retailer_Data.AutoBet;
		string printerAddress = string.Empty;
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterAddress))
		{
			printerAddress = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);
		}
		string printerName = string.Empty;
		if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterName))
		{
			printerName = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterName);
		}
		// With a saved address the dropdown shows only that one printer, keyed by its saved address;
		// SavePrinter then finds it through _printerNameList. With none, the dropdown is emptied
		// and SavePrinter returns early.
		if (!string.IsNullOrEmpty(printerAddress))
		{
			_printerNameList = new Dictionary<string, string>();
			_printerNameList.Add(printerAddress, printerName);
			printerDropdown.options = new List<TMP_Dropdown.OptionData>
			{
				new TMP_Dropdown.OptionData
				{
					text = printerName
				}
			};
			// Index 0 makes the single saved printer the entry SavePrinter will resolve.
			printerDropdown.value = 0;
			return;
		}
		printerDropdown.options = new List<TMP_Dropdown.OptionData>();
	}




	/// <summary>
	/// Index 0 stores Bluetooth and saves "0"; any other index stores USB and saves "2". Start
	/// reads this string back as the dropdown index.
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

	/// <summary>
	/// When opened from the lobby this goes to game selection; otherwise it loads the scene for the
	/// selected game type by its numeric ID.
	/// </summary>
	public void ButtonClick_BackToGame()
	{
		if (Static_RuntimeVariable.SettingsFromLobby)
		{
			CloseSettings();
			return;
		}
		SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));
	}

	public void SearchPrinterList()
	{
		if (printController == null)
		{
			return;
        }
        // Bluetooth lists come back directly. Other modes hand PrinterListCallbackVoid to the
        // print controller, which fills the dropdown the same way when the results arrive.
        if (Static_PrinterVariable.CommunicationMode == Static_PrinterVariable.PrinterCommunicationMode.Bluetooth)
		{
			_printerNameList = printController.PrinterList();
			// A null or empty result returns before the dropdown is touched.
			if (_printerNameList == null || _printerNameList.Count < 1)
			{
				return;
			}
			List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
			// Options follow the dictionary's enumeration order and show names only; the addresses
			// stay in _printerNameList.
			foreach (KeyValuePair<string, string> keyValuePair in _printerNameList)
			{
				list.Add(new TMP_Dropdown.OptionData
				{
					text = keyValuePair.Value
				});
			}
			printerDropdown.options = list;
			return;
		}
		printController.PrinterListCallback(PrinterListCallbackVoid);
	}

	/// <summary>
	/// Does the same work as the Bluetooth branch of SearchPrinterList, for results delivered
	/// later.
	/// </summary>
	private void PrinterListCallbackVoid(Dictionary<string, string> returnList)
	{
		_printerNameList = returnList;
		if (_printerNameList == null || _printerNameList.Count < 1)
		{
			return;
		}
		List<TMP_Dropdown.OptionData> list = new List<TMP_Dropdown.OptionData>();
		foreach (KeyValuePair<string, string> keyValuePair in _printerNameList)
		{
			list.Add(new TMP_Dropdown.OptionData
			{
				text = keyValuePair.Value
			});
		}
		printerDropdown.options = list;

	}

	/// <summary>
	/// Resolves the selected option's text to a dictionary entry by name and passes that entry's
	/// address and name to the print controller. If two printers share a name, FirstOrDefault picks
	/// the first in enumeration order. With no match, the default pair has a null key and value.
	/// </summary>
	public void SavePrinter()
	{
		// With no options there is nothing selected, so nothing is saved.
		if (printerDropdown.options == null || printerDropdown.options.Count < 1)
		{
			return;
		}
		List<string> listAvailableStrings = (from option in printerDropdown.options
											 select option.text).ToList();
		KeyValuePair<string, string> keyValuePair = _printerNameList.FirstOrDefault(x => x.Value == listAvailableStrings[printerDropdown.value]);
		if (printController != null)
		{
			printController.SavePrinterAddress(keyValuePair.Key, keyValuePair.Value);
		}
	}




	private void ClearPasswordField()
	{
		txtOldPassword.text = "";
		txtNewPassword.text = "";
		txtNewPasswordRe.text = "";
	}

	public void SaveSettings()
	{
		// Sends the toggles' current states; local data changes only once the server accepts them.
		StartCoroutine(SaveSettingsToDB(Static_RuntimeVariable.Common_Request, CheckPrintTicket.IsOn, CheckPrintCancel.IsOn, CheckPrintClaim.IsOn, CheckAutoClaim.IsOn, checkAutoBet.IsOn, checkAutoBetLocal.IsOn));
	}

	public void ChangePassword()
	{
		// Each input is trimmed before the checks, so surrounding spaces neither count toward
		// length nor break the match. The checks run in order: any blank field, then mismatch,
		// then length.
		string OldPassword = txtOldPassword.text.Trim();
		string NewPassword = txtNewPassword.text.Trim();
		string NewPasswordRe = txtNewPasswordRe.text.Trim();
		if (string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(NewPasswordRe))
		{
			_PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordBlank, ErrorSeverity.Danger);
			return;
		}
		if (NewPasswordRe != NewPassword)
		{
			_PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordNotMatch, ErrorSeverity.Danger);
			return;
		}
		// Five characters is the minimum: "abcd" is rejected and "abcde" passes.
		if (NewPassword.Length < 5)
		{
			_PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordMinRequire, ErrorSeverity.Danger);
			return;
		}
		StartCoroutine(ChangePasswordApi(Static_RuntimeVariable.Common_Request, OldPassword, NewPassword));
	}

	public void CloseSettings()
	{
		
        // Always loads game selection, whatever screen opened settings.
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
	}

	public void TestPrintCheck()
	{
		
		if (printController != null)
		{
			printController.TestPrint();
		}
	}

	private IEnumerator SaveSettingsToDB(Common_Request Common_Request, bool IsPrintTicket, bool IsPrintCancel, bool IsPrintClaim, bool AutoClaim, bool AutoBet, bool AutoBetLocal)
	{
		// ShowAllDraw from checkAutoBet is written into the request before serializing, so it
		// travels in the body. The other five flags go into the URL, each formatted as True or
		// False.
		Common_Request.ShowAllDraw = AutoBet;
		byte[] bytes = new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Common_Request));
		string serviceUrl = string.Format(Static_ServiceVariable.ServiceURL_RetailerSettUpdate, IsPrintTicket, IsPrintCancel, IsPrintClaim, AutoClaim, AutoBetLocal);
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
				if (responseBase.Status)
				{
					// The first five toggles are read again here, so the stored values are their
					// states when the reply arrives, while AutoBet takes the AutoBetLocal value
					// that was sent. ShowAllDraw is written to both Retailer_Data and the shared
					// Common_Request so that later requests carry it.
					Static_RuntimeVariable.Retailer_Data.IsPrintTicket = CheckPrintTicket.IsOn;
					Static_RuntimeVariable.Retailer_Data.IsPrintCancel = CheckPrintCancel.IsOn;
					Static_RuntimeVariable.Retailer_Data.IsPrintClaim = CheckPrintClaim.IsOn;
					Static_RuntimeVariable.Retailer_Data.AutoClaim = CheckAutoClaim.IsOn;
					Static_RuntimeVariable.Retailer_Data.ShowAllDraw = checkAutoBet.IsOn;
					Static_RuntimeVariable.Common_Request.ShowAllDraw = checkAutoBet.IsOn;
					Static_RuntimeVariable.Retailer_Data.AutoBet = AutoBetLocal;
					_PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Success);
				}
				else
				{
					_PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Warning);
				}
			}
			else if (www.isNetworkError)
			{
				// isNetworkError picks the network dialog; other failures, such as HTTP errors,
				// show the internal-error dialog.
				_ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
			}
			else
			{
				_ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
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
				if (responseBase.Status)
				{
					// The fields clear only on success, so after a refusal the typed values stay
					// for another try.
					ClearPasswordField();
					_PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Success);
				}
				else
				{
					_PopupMessageBox.ShowPopup(responseBase.Message, ErrorSeverity.Warning);
				}
			}
			else if (www.isNetworkError)
			{
				_ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Login", ErrorCategory.Ethernet, false);
			}
			else
			{
				_ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Warning, "Reload", ErrorCategory.Warning, false);
			}
		}
	}

	private void Update()
	{
		if (Input.anyKeyDown)
		{
			KeyboardFunction();
		}
	}

	private void KeyboardFunction()
	{
		// The lock is checked first, so unlike in ClaimWindow the close key does nothing while
		// input is locked.
		if (Static_RuntimeVariable.LockUserInput)
		{
			return;
		}
		if (Input.GetKeyDown(Static_Keyboard.Key_Close))
		{
			CloseSettings();
		}
	}
}
