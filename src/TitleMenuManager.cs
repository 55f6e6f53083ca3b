using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The title menu: its own panel, and the message panel in which dialogs such as the Twitter
/// connect show their progress.
/// </summary>
public class TitleMenuManager : MonoBehaviour
{
    public GameObject titleMenuPanel;
    public GameObject messagePanel;
    public Text messageText;

    /// <summary>
    /// Shows the message panel with the message in its text.
    /// </summary>
    public void LoadMessagePanel(string message)
    {
        messagePanel.SetActive(true);
        messageText.text = message;
    }

    public void DisableMessagePanel()
    {
        messagePanel.SetActive(false);
    }

    /// <summary>
    /// Shows the title menu's panel again once a dialog closes.
    /// </summary>
    public void GoBack()
    {
        titleMenuPanel.SetActive(true);
    }
}
