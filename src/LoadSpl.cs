using UnityEngine;

/// <summary>
/// Waits three seconds of scaled time on the splash screen, then asks for the home scene exactly
/// once.
/// </summary>
public class LoadSpl : MonoBehaviour
{
    private float time;

    private bool load;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time >= 3)
        {
            // Guards against requesting the scene change again on every later frame while the load
            // is in progress.
            if (load == false)
            {
                ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Home, null);
                load = true;
            }
        }
    }
}
