/*
 * Controls the terms screen. Agreeing shows the wait popup and loads the login scene, and the
 * error handler quits the application for Ethernet, Server, Danger and Bug errors.
 */
using Assets.scripts.Utility;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class termsCondotionScript : MonoBehaviour
{
    [SerializeField]
    public ErrorMessageBox ErrorMsgBox;

    [SerializeField]
    public popupScript PopupDialog; 

    public void AgreeButtonClick()
    {        
        LoadNextScene();      
    }

    private void LoadNextScene()
    {        
        PopupDialog.ShowPopup(Static_FixedVariable.Message_PleaseWait, ErrorSeverity.Success);
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Login);
    }

    public void OnSystemError_Handler(ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            case ErrorCategory.Ethernet:
                ExitApplication();
                break;
            case ErrorCategory.Server:
                ExitApplication();
                break;
            case ErrorCategory.Danger:
                ExitApplication();
                break;
            case ErrorCategory.Bug:
                ExitApplication();
                break;
        }

        // Runs after the switch for every category, including ones the switch ignores, so the
        // error box always closes.
        ErrorMsgBox.CloseError();
    }

    private void ExitApplication()
    {
        Application.Quit();
    }
}
