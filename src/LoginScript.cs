/*
 * Runs the login screen. On start it locks user input, shows or hides the loader, fills in any
 * stored credentials, and starts two concurrent requests: a version check and a load of common
 * settings. Input unlocks only when the version check succeeds. A login then goes through
 * LoginValidate, CallLoginApi and UpdateVersionID before loading the game selection scene.
 * Static_RuntimeVariable.Common_Request carries the access code, and later the auth token, between
 * these requests. Failures appear either through the popups or through the error box, whose
 * categories OnSystemError_Handler turns into quit, update or close actions.
 */
using Assets.scripts.Utility;
using Static;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoginScript : MonoBehaviour
{
    [SerializeField]
    public InputField TextEmail;
    [SerializeField]
    public InputField TextPassword;
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox;
    [SerializeField]
    public popupScript PopupDialog;
    [SerializeField]
    public popupScript PopupDialogBig;
    [SerializeField]
    public Text lblVersionInfo;
    [SerializeField]
    public Toggle toggle;
    /// <summary>
    /// Only Start uses this, to show the loader on the first startup and hide all loaders on later
    /// visits.
    /// </summary>
    [SerializeField] private PageLoader pageLoader;
    
    /// <summary>
    /// Steps run in order: lock input, set up the loader, fill in stored credentials, then start
    /// the two network coroutines.
    /// </summary>
    private void Start()
    {
        // Stays true until ClientVersionIDCheck succeeds. Until then KeyboardFunction ignores Tab
        // and Enter, and LoginValidate only shows a please-wait popup.
        Static_RuntimeVariable.LockUserInput = true;

        // The flag is cleared after the first pass, so returning to this scene later takes the
        // HideAllLoader branch instead.
        if (Static_RuntimeVariable.FirstStartup_Loading)
        {
            if (pageLoader != null)
                pageLoader.ShowLoader();

            Static_RuntimeVariable.FirstStartup_Loading = false;
        }
        else
        {
            pageLoader.HideAllLoader();
        }
        // Each field is filled only when its key exists. RemoveCredential writes empty strings, so
        // after removal the email is empty and the toggle stays off.
        if (ZPlayerPrefs.GetString(Static_FixedVariable.Key_UserName) != null && ZPlayerPrefs.GetString(Static_FixedVariable.Key_Password) != null)
        {
            if (ZPlayerPrefs.HasKey(Static_FixedVariable.Key_UserName))
            {
                TextEmail.text = ZPlayerPrefs.GetString(Static_FixedVariable.Key_UserName);
            }
            if (ZPlayerPrefs.HasKey(Static_FixedVariable.Key_Password))
            {
                TextPassword.text = ZPlayerPrefs.GetString(Static_FixedVariable.Key_Password);
            }
            if (!string.IsNullOrEmpty(TextEmail.text))
            {
                // SetIsOnWithoutNotify keeps the toggle's listeners from firing, so
                // CredToggleChanged does not re-save and show a popup at startup.
                toggle.SetIsOnWithoutNotify(true);
            }
        }

        // Both coroutines start in the same frame and each assigns a fresh Common_Request holding
        // only the access code. Their responses can arrive in either order.
        StartCoroutine(ClientVersionIDCheck());
        StartCoroutine(CommonSettingsLoad());
    }

    /// <summary>
    /// Sends the access code to the update-check URL, which is formatted with the local
    /// AppVersionID. It reads back the server's version ID and force flag.
    /// </summary>
    private IEnumerator ClientVersionIDCheck()
    {
        Static_RuntimeVariable.Common_Request = new Models.Common_Request()
        {
            AccessCode = Static_ServiceVariable.AccessCode
        };

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArr = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        string url = string.Format(Static_ServiceVariable.ServiceURL_UpdateCheck, Static_FixedVariable.AppVersionID);

        // A GET request with a raw UTF-8 JSON body and an explicit content-type header. The same
        // pattern recurs in every request in this class.
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(byteArr);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                Models.ResponseBase gr = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);
                Static_FixedVariable.AppVersionIDServer = gr.ID;
                Static_FixedVariable.AppVersionForceRequired = gr.Status;
                // This is the only place that unlocks input. If the request fails, the lock stays
                // on and only the close key works.
                Static_RuntimeVariable.LockUserInput = false;
                // With AppVersionID 3 the label reads "V 3.0.9".
                lblVersionInfo.text = "V " + Static_FixedVariable.AppVersionID.ToString() + ".0.9";

                // The prompt appears only when the server's ID is higher than the local one, in
                // category Update. The last argument is true when the server's Status is false.
                if (Static_FixedVariable.AppVersionID < gr.ID)
                {
                    ErrorMsgBox.ShowError(Static_FixedVariable.Message_NewVersion, Static_FixedVariable.Message_NewVersion + " : " + gr.ID.ToString(), ErrorSeverity.Success, "Update", ErrorCategory.Update, gr.Status == false);
                }
            }
            else
            {
                // On a transport or HTTP error the message is truncated with a limit of 100 and
                // shown with a "Quit" action in category Ethernet.
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Quit", ErrorCategory.Ethernet, false);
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

    /// <summary>
    /// The close key is checked before the input lock, so the app can be quit even while the
    /// version check is pending.
    /// </summary>
    private void KeyboardFunction()
    {
        if (Input.GetKeyDown(Static_Keyboard.Key_Close))
        {
            ExitApplication();
        }
        if (Static_RuntimeVariable.LockUserInput)
        {
            return;
        }
        // Focus alternates between the two fields. Tab from the email goes to the password, and
        // from anywhere else it goes to the email.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (TextEmail.isFocused == true)
            {
                TextPassword.Select();
            }
            else
            {
                TextEmail.Select();
            }
        }
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            LoginValidate();
        }
    }

    /// <summary>
    /// Checks the lock first, then empty email, then empty password, showing one popup and stopping
    /// at the first failure. Only when all pass does it start CallLoginApi.
    /// </summary>
    public void LoginValidate()
    {
        if (Static_RuntimeVariable.LockUserInput)
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Warning);
            return;
        }
        string email = TextEmail.text;
        string password = TextPassword.text;
        if (email == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_InvalidCredential, ErrorSeverity.Warning);
            return;
        }
        if (password == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Message_PasswordBlank, ErrorSeverity.Warning);
            return;
        }
        StartCoroutine(CallLoginApi(email, password));
    }

    /// <summary>
    /// On Windows player and editor it reuses a GUID stored under Key_SystemID, or creates and
    /// stores one if the key is absent or empty, so the ID stays stable across runs. Other
    /// platforms use SystemInfo.deviceUniqueIdentifier.
    /// </summary>
    public string GetDeviceID()
    {
        string value = string.Empty;
        if (
            Application.platform == RuntimePlatform.WindowsPlayer ||
            Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (ZPlayerPrefs.HasKey(Static_FixedVariable.Key_SystemID))
            {
                value = ZPlayerPrefs.GetString(Static_FixedVariable.Key_SystemID);
            }
            if (string.IsNullOrEmpty(value))
            {
                value = Guid.NewGuid().ToString();
                ZPlayerPrefs.SetString(Static_FixedVariable.Key_SystemID, value);
            }
        }
        else
        {
            value = SystemInfo.deviceUniqueIdentifier;
        }

        return value;
    }

    private IEnumerator CallLoginApi(string paraEmail, string paraPassword)
    {
        int platformId = 1;
        string deviceId = GetDeviceID();
        // Windows player maps to 2, Android to 3 and iPhone to 4. Every other platform, including
        // the Windows editor, takes the default of 5, so the initial 1 is always overwritten.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer:
                platformId = 2;
                break;
            case RuntimePlatform.IPhonePlayer:
                platformId = 4;
                break;
            case RuntimePlatform.Android:
                platformId = 3;
                break;
            default:
                platformId = 5;
                break;
        }

        string url = Static_ServiceVariable.ServiceURL_RetailerLogin;
        // The same device ID fills both DeviceID and SystemID, and the login code is the email
        // field's text.
        Models.RetailerLogin_Request request = new Models.RetailerLogin_Request
        {
            AccessCode = Static_RuntimeVariable.Common_Request.AccessCode,
            AuthToken = "",
            City = "",
            Code = paraEmail,
            Country = "",
            DeviceID = deviceId,
            IPAddr = "",
            ISP = "",
            Password = paraPassword,
            PlatformID = Convert.ToByte(platformId),
            Region = "",
            SystemID = deviceId
        };

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArr = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(request));

        // Post builds a body from its second argument, but assigning uploadHandler replaces it, so
        // the JSON request is what gets sent.
        using (UnityWebRequest www = UnityWebRequest.Post(url, "POST"))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(byteArr);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                Models.RetailerLogin_Response gr = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.RetailerLogin_Response>(www.downloadHandler.text);
                if (gr.Status)
                {
                    Static_RuntimeVariable.Retailer_Data = gr;
                    // Replacing Common_Request here adds the auth token, retailer ID and
                    // ShowAllDraw flag that later requests serialize.
                    Static_RuntimeVariable.Common_Request = new Models.Common_Request
                    {
                        AccessCode = Static_ServiceVariable.AccessCode,
                        AuthToken = gr.AuthToken,
                        RetailerID = gr.ID,
                        ShowAllDraw = gr.ShowAllDraw
                    };

                    // Must run after the assignment above, because UpdateVersionID serializes
                    // Common_Request as its body.
                    StartCoroutine(UpdateVersionID());
                }
                else
                {
                    // Any retailer data is cleared before the message is shown. A message equal to
                    // Message_Authentication goes to the big popup and any other message to the
                    // normal one.
                    Static_RuntimeVariable.Retailer_Data_clear();
                    if (gr.Message == Static_FixedVariable.Message_Authentication)
                    {
                        PopupDialogBig.ShowPopup(gr.Message, ErrorSeverity.Warning);
                    }
                    else
                        PopupDialog.ShowPopup(gr.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Reload", ErrorCategory.Ethernet, false);
            }
        }
    }

    /// <summary>
    /// Reports the local version ID for the logged-in retailer. The next scene loads only when the
    /// server returns Status true.
    /// </summary>
    private IEnumerator UpdateVersionID()
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArr = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        string url = string.Format(Static_ServiceVariable.ServiceURL_RetailerVersionIDUpdate, Static_FixedVariable.AppVersionID.ToString());

        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(byteArr);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                Models.ResponseBase gr = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.ResponseBase>(www.downloadHandler.text);
                if (gr.Status)
                {
                    LoadNextScene();
                }
                else
                {
                    // A rejected update clears the retailer data, so the user stays on the login
                    // screen and must log in again.
                    Static_RuntimeVariable.Retailer_Data_clear();
                    PopupDialog.ShowPopup(gr.Message, ErrorSeverity.Warning);
                }
            }
            else
            {
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Reload", ErrorCategory.Ethernet, false);
            }
        }
    }

    /// <summary>
    /// Saves only when both fields are non-empty. Otherwise it shows the required-input popup and
    /// stores nothing.
    /// </summary>
    private void SaveCredential()
    {
        string email = TextEmail.text;
        string password = TextPassword.text;
        if (email == "" || password == "")
        {
            PopupDialog.ShowPopup(Static_FixedVariable.Error_Code_RequiredInput, ErrorSeverity.Warning);
            return;
        }
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_UserName, email);
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_Password, password);
        PopupDialog.ShowPopup(Static_FixedVariable.Message_Saved, ErrorSeverity.Success);
    }

    /// <summary>
    /// Called on a toggle change: on saves the current fields and off blanks the stored ones.
    /// </summary>
    public void CredToggleChanged()
    {
        if (toggle.isOn)
        {
            SaveCredential();
        }
        else
        {
            RemoveCredential();
        }
    }

    /// <summary>
    /// Writes empty strings rather than deleting the keys, so HasKey stays true while the values
    /// are empty.
    /// </summary>
    private void RemoveCredential()
    {
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_UserName, "");
        ZPlayerPrefs.SetString(Static_FixedVariable.Key_Password, "");
        PopupDialog.ShowPopup(Static_FixedVariable.Message_Removed, ErrorSeverity.Success);
    }

    public void ExitApplication()
    {
        Application.Quit();
    }

    public void UpdateApplication()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Updater);
    }

    /// <summary>
    /// The scene change takes effect after this frame, so the flag set and the error box close
    /// below still run on this scene's objects.
    /// </summary>
    public void LoadNextScene()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
        Static_RuntimeVariable.FirstStartup_Popup = true;
        ErrorMsgBox.CloseError();
    }

    /// <summary>
    /// Ethernet, Server, Danger and Bug all quit and close the box. Update closes the box and loads
    /// the updater scene. Any other category only closes the box.
    /// </summary>
    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            case ErrorCategory.Ethernet:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Server:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Danger:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Bug:
                ExitApplication();
                ErrorMsgBox.CloseError();
                break;
            case ErrorCategory.Update:
                ErrorMsgBox.CloseError();
                UpdateApplication();
                break;
            default:
                ErrorMsgBox.CloseError();
                break;
        }
    }

    public void CloseErrorDialog()
    {
        ErrorMsgBox.CloseError();
    }

    /// <summary>
    /// Fetches the common key-value settings with the access code and stores the response's
    /// datalist in Static_RuntimeVariable.CommonSettings for later scenes.
    /// </summary>
    private IEnumerator CommonSettingsLoad()
    {
        Static_RuntimeVariable.Common_Request = new Models.Common_Request()
        {
            AccessCode = Static_ServiceVariable.AccessCode
        };

        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArr = encoding.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        string url = Static_ServiceVariable.ServiceURL_SettKeyValList;

        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.uploadHandler = new UploadHandlerRaw(byteArr);
            www.downloadHandler = new DownloadHandlerBuffer();
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            if (www.error == null)
            {
                Models.Sett_CommonKeyVal_Response response = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.Sett_CommonKeyVal_Response>(www.downloadHandler.text);

                Static_RuntimeVariable.CommonSettings = response.datalist;
            }
            else
            {
                ErrorMsgBox.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), ErrorSeverity.Danger, "Quit", ErrorCategory.Ethernet, false);
            }
        }
    }
}
