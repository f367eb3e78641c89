/*
 * Runs the change-password window. ChangePassword checks the three trimmed fields, then starts
 * ChangePasswordApi, which posts both passwords to the password-change service. Success clears the
 * fields and shows a success popup, a refusal shows the service's message as a warning, and a
 * failed request opens the ErrorMessageBox. ButtonClickClose_BackToGame leaves by loading either
 * the game-selection scene or the selected game's scene.
 */
using System.Collections;
using Models;
using Newtonsoft.Json;
using Static;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PasswordChangeScript : MonoBehaviour
{
    [SerializeField]
    public ErrorMessageBox _ErrorDialog;
    [SerializeField]
    public popupScript _PopupMessageBox;

    [SerializeField]
    private InputField txtOldPassword;
    [SerializeField]
    private InputField txtNewPassword;
    [SerializeField]
    private InputField txtNewPasswordRe;

    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
    }
    public void ClosePasswordPage()
    {
        ToggleWindow(false);
    }


    public void ButtonClickClose_BackToGame()
    {
        // True loads game selection. False loads the scene for SelectedGameType, whose enum value
        // is passed as an int id.
        if (Static_RuntimeVariable.ChangePassFromLobby)
        {
            SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
        }
        else
        {
            SceneManager.LoadScene(Static_FixedVariable.SceneNameByGameTypeID((int)Static_RuntimeVariable.SelectedGameType));
        }
    }

    public void ChangePassword()
    {
        // Trimming first means input of only spaces counts as blank, and edge spaces never reach
        // the service.
        string OldPassword = txtOldPassword.text.Trim();
        string NewPassword = txtNewPassword.text.Trim();
        string NewPasswordRe = txtNewPasswordRe.text.Trim();

        // The checks run in order: blank, mismatch, length. The first one that fails shows its
        // popup and stops.
        if (string.IsNullOrEmpty(OldPassword) || string.IsNullOrEmpty(NewPassword) || string.IsNullOrEmpty(NewPasswordRe))
        {
            _PopupMessageBox.ShowPopup( Static_FixedVariable.Message_PasswordBlank , Assets.scripts.Utility.ErrorSeverity.Danger);
            return;
        }
        if (NewPasswordRe != NewPassword)
        {

            _PopupMessageBox.ShowPopup(Static_FixedVariable.Message_PasswordNotMatch, Assets.scripts.Utility.ErrorSeverity.Danger);
            return;
        }

        // Length is counted after trimming: "abcd" (4) is refused, "abcde" (5) passes. The repeat
        // field already equals the new password at this point.
        if (NewPassword.Length < 5)
        {
            _PopupMessageBox.ShowPopup( Static_FixedVariable.Message_PasswordMinRequire , Assets.scripts.Utility.ErrorSeverity.Danger);
            return;
        }

        // The request runs as a coroutine, so ChangePassword returns before any reply arrives.
        StartCoroutine(this.ChangePasswordApi(Static_RuntimeVariable.Common_Request, OldPassword, NewPassword));
    }

    void ClearPasswordField()
    {
        txtOldPassword.text = "";
        txtNewPassword.text = "";
        txtNewPasswordRe.text = "";
    }

    IEnumerator ChangePasswordApi(Common_Request Common_Request, string OldPassword, string NewPassword)
    {
        // The passwords travel in the body beside the request's fields, not in the URL.
        var body = Newtonsoft.Json.Linq.JObject.FromObject(Common_Request);
        body["OldPassword"] = OldPassword;
        body["NewPassword"] = NewPassword;
        // The merged object is written as compact JSON and sent as UTF-8 bytes.
        var jsonBytes = new System.Text.UTF8Encoding().GetBytes(body.ToString(Formatting.None));

        var url = Static_ServiceVariable.ServiceURL_RetailerPasswordChange;

        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {

            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            // The raw upload handler carries the JSON bytes as the request body, and the header
            // sets their content type from the service settings.
            www.uploadHandler = new UploadHandlerRaw(jsonBytes);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);
            // Pauses here until the request finishes or reaches the timeout set above.
            yield return www.SendWebRequest();
            // A null error means the transfer worked. Success or refusal is then read from the
            // response's Status flag.
            if (www.error == null)
            {
                ResponseBase response = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);
                if (response.Status)
                {
                    ClearPasswordField();
                    _PopupMessageBox.ShowPopup(response.Message, Assets.scripts.Utility.ErrorSeverity.Success);
                }
                else
                {
                    _PopupMessageBox.ShowPopup(response.Message, Assets.scripts.Utility.ErrorSeverity.Warning);
                }
            }
            else if (www.isNetworkError)
            {
                // Connection failures use the Ethernet category, which ErrorMessageBox hands to
                // its button listeners. The error text goes through TruncateLongString with a
                // limit of 100.
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_NetworkIssue, Static_Function.TruncateLongString(www.error, 100), Assets.scripts.Utility.ErrorSeverity.Danger, "Login", Assets.scripts.Utility.ErrorCategory.Ethernet, false);

            }
            else
            {
                // Any other failure, such as an HTTP error status, uses the Warning category with
                // a Reload label.
                _ErrorDialog.ShowError(Static_FixedVariable.Error_Code_InternalSystemError, Static_Function.TruncateLongString(www.error, 100), Assets.scripts.Utility.ErrorSeverity.Warning, "Reload", Assets.scripts.Utility.ErrorCategory.Warning, false);

            }
        }
    }
}
