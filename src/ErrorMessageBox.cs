/*
 * A reusable error panel. ShowError turns it on, stores the category and fills the caption,
 * details and button label. The button's Button_CLick passes that stored category to the
 * OnButton_Click listeners, and CloseError hides the panel.
 */
using Assets.scripts.Utility;
using UnityEngine;
using UnityEngine.UI;

public class ErrorMessageBox : MonoBehaviour {

    [SerializeField]
    public Text txtMessage;
    [SerializeField]
    public Text txtCaption;
    [SerializeField]
    public UnityEventError OnButton_Click;
    [SerializeField]
    public Text txtButtonText;


    ErrorCategory SelectedErrorCategory;
    // Use this for initialization
    void Start()
    {
        
    }

    public void CloseError() {
        this.gameObject.SetActive(false);
    }
    public void ShowError(string errorCaption , string errorDetails  , ErrorSeverity severity , string btnText, ErrorCategory errorCategory, bool showCloseButton = false )
    {
        this.gameObject.SetActive(true);
        SelectedErrorCategory = errorCategory;
        txtCaption.text = errorCaption;
        txtMessage.text = errorDetails;
        txtButtonText.text  =btnText;

    
    }

    public void Button_CLick()
    {
        // Listeners receive the category from the latest ShowError call. Before any call, it is
        // the enum's default value.
        OnButton_Click.Invoke(SelectedErrorCategory);
    }

    /// <summary>
    /// A generic UnityEvent needs a serializable subclass like this one before it can be set up in
    /// the Inspector.
    /// </summary>
    [System.Serializable]
    public class UnityEventError : UnityEngine.Events.UnityEvent<ErrorCategory> { }
}
