/*
 * Handles the lobby's buttons. Each button sets a static runtime value and then loads another
 * scene.
 */
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The lobby: opens a game by its GameTypeID, the settings or the password screen.
/// </summary>
public class GameSelectionScript : MonoBehaviour
{
    public void GameSelect(int GameTypeID)
    {
        string sceneName = Static_FixedVariable.SceneNameByGameTypeID(GameTypeID);
        // An ID with no scene name leaves the lobby as it is and changes no runtime state.
        if (string.IsNullOrEmpty(sceneName))
        {
            return;
        }
        // The ID is kept both as a GameType in the runtime selection and as a raw int in the
        // shared request.
        Static_RuntimeVariable.SelectedGameType = (GameType)GameTypeID;
        Static_RuntimeVariable.Common_Request.GameTypeID = GameTypeID;
        SceneManager.LoadScene(sceneName);
    }

    public void SettingsButtonClick()
    {
        Static_RuntimeVariable.SettingsFromLobby = true;
        SceneManager.LoadScene(Static_FixedVariable.SceneName_Settings);
    }

    public void ChangePasswordButtonClick()
    {
        Static_RuntimeVariable.ChangePassFromLobby = true;
        SceneManager.LoadScene(Static_FixedVariable.SceneName_ChangePassword);
    }
}
