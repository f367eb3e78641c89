/*
 * Controls the start screen. Start sets up ZPlayerPrefs with the settings pass and salt. The play
 * button and the update-close button both show a wait popup and move on to the terms scene. The
 * system-error handler quits for four categories, opens the updater for Update, and otherwise just
 * closes the error box.
 */
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.UI;
using Static;
using UnityEngine.SceneManagement;
public class startpageScript : MonoBehaviour
{    
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox;

    [SerializeField]
    public popupScript PopupDialog;    

    // Start is called before the first frame update
    void Start()
    {
        ZPlayerPrefs.Initialize(Static_SettingsVariable.ZPlayerPrefabPass, Static_SettingsVariable.ZPlayerPrefabSalt);
    }    

    public void PlayButtonClick()
    {        
        LoadNextScene();
      
    }

    private void LoadNextScene()
    {        
        // The popup is shown first, so the wait text is visible while LoadScene, which takes
        // effect at the end of the frame, replaces this scene.
        PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Success);
        SceneManager.LoadScene(Static_FixedVariable.SceneTerms_Condition);
    }

    public void BtnClick_OnCloseUpdate()
    {       
        // CloseError still runs after the load call, because a non-async scene load does not
        // replace this scene until the frame ends.
        LoadNextScene();        
        ErrorMsgBox.CloseError();
    }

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
            // Update is the only category that leads to another scene; the box is closed before
            // the updater scene loads.
            case ErrorCategory.Update:
                ErrorMsgBox.CloseError();
                UpdateApplication();
                break;
            default:
                ErrorMsgBox.CloseError();
                break;
        }
    }

    private void UpdateApplication()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Updater);
    }

    private void ExitApplication()
    {
        Application.Quit();
    }
}
