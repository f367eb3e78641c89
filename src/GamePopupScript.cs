/*
 * Shows or hides its own game object; closing simply hides it.
 */
using UnityEngine;

public class GamePopupScript : MonoBehaviour
{
    public void ToggleWindow(bool IsActive)
    {
        this.gameObject.SetActive(IsActive);
    }

    public void CloseGamePopup()
    {
        ToggleWindow(false);
    }
}
