/*
 * Home-menu buttons open level select and show or hide the settings and cup panels. OnEnable hides
 * both panels, so the menu opens without them.
 */
using UnityEngine;

public class ButtonMenuGame : MonoBehaviour
{
    public GameObject panelsetting;
    public GameObject panelcup;
    private void OnEnable()
    {
        panelsetting.SetActive(false);
        panelcup.SetActive(false);
    }

    public void PlayerGame()
    {
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.SelectLevel);
    }

    public void Setting()
    {
        panelsetting.SetActive(true);
    }

    public void ExitSetting()
    {
        panelsetting.SetActive(false);
    }

    public void ExitCup()
    {
        panelcup.SetActive(false);
    }
}
