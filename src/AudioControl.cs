/*
 * Keeps one globally reachable instance that holds five sound sources taken from its children. It
 * mutes or unmutes them from saved player preferences at start. The four effect sources are always
 * switched together, and the background source is switched on its own.
 */
using UnityEngine;

public class AudioControl : MonoBehaviour
{
    public static AudioControl Instance;

    public AudioSource aucollstar, aumove, austar, auwin, bg;

    private void Awake()
    {
        // A second instance returns here and leaves Instance pointing at the first one; it does
        // not destroy itself.
        if(Instance != null)
        {
            return;
        }
        Instance = this;

    }



    // Start is called before the first frame update

    private void Start()
    {
        // Child order is fixed: children 0 to 3 must be the effect sources in this field order,
        // and child 4 the background.
        aucollstar = transform.GetChild(0).GetComponent<AudioSource>();
        aumove = transform.GetChild(1).GetComponent<AudioSource>();
        austar = transform.GetChild(2).GetComponent<AudioSource>();
        auwin = transform.GetChild(3).GetComponent<AudioSource>();
        bg = transform.GetChild(4).GetComponent<AudioSource>();

        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved setting the sounds
        // start muted.
        if(PlayerPrefs.GetInt("sound") != 0)
        {
            OpenAllSound();
        }
        else
        {
            StopAllSound();
        }

        if(PlayerPrefs.GetInt("soundbg") != 0)
        {
            OpenSoundbg();
        }
        else
        {
            StopSoundbg();
        }
        
    }

    public void OpenAllSound()
    {
        aucollstar.mute = false;
        aumove.mute = false;
        austar.mute = false;
        auwin.mute = false;
    }



    public void StopAllSound()
    {
        aucollstar.mute = true;
        aumove.mute = true;
        austar.mute = true;
        auwin.mute = true;
        
    }

    public void OpenSoundbg()
    {
        bg.mute = false;
    }

    public void StopSoundbg()
    {
        bg.mute = true;
    }
    
}
