using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the scenes by name; its object stays across scene loads.
/// </summary>
public class ScenesManager : MonoBehaviour
{
    public static ScenesManager Instance;

    public enum TypeScene { Home, SelectLevel, Main }

    private void Awake()
    {
        if (Instance != null)
        {
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void GoToScene(TypeScene typeScene, Action onLoaded = null)
    {
        SceneManager.LoadScene(typeScene.ToString());
    }
}
