/*
 * Shows a text message in a panel. The first instance becomes Instance; a later one returns early
 * and only its own reference can reach it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message panel for the scene.
/// </summary>
public class ShowDialog : MonoBehaviour
{
    public static ShowDialog Instance;
    public GameObject panel;
    public Text txtmessage;

    private void Awake()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = this;
    }

    public void ShowDialogMessage(string message)
    {
        txtmessage.text = message;
        panel.SetActive(true);
    }
}
