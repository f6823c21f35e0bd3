/*
 * Opens the url field with Application.OpenURL, and hides whichever panel a button passes in.
 */
using UnityEngine;

public class ClickMoreApp : MonoBehaviour
{
    public string url;
    public void HideAds(GameObject panel)
    {
        panel.SetActive(false);
    }

    public void ClickMoreApps()
    {
        Application.OpenURL(url);
    }
}
