/*
 * Gives a close button a handler that loads the game selection scene named in
 * Static_FixedVariable.
 */
using Assets.scripts.Utility;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MessageScript : MonoBehaviour
{
    [SerializeField]
    private popupScript _PopupMessageBox;
    [SerializeField]
    private ErrorMessageBox _ErrorDialog;

    [SerializeField]
    public void CloseButtonClick_BackToGameSelection()
    {
        SceneManager.LoadScene(Static_FixedVariable.SceneName_GameSelection);
    }
}
