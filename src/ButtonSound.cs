/*
 * Toggle button for either sound effects or background music, chosen by soundbg, which selects the
 * PlayerPrefs key "sound" or "soundbg". Start draws the on or off sprite from the stored value.
 * ClickSound flips the stored value, the sprite and the AudioControl state together.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public class ButtonSound : MonoBehaviour
{
    public bool soundbg;
    public Sprite sprOn;
    public Sprite sprOff;
    Image _img;
    void Start()
    {
        _img = GetComponent<Image>();
        if (!soundbg)
        {
            // A stored 0, or a missing key that reads as 0, shows the off sprite.
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                _img.sprite = sprOff;
            }
            else
            {
                _img.sprite = sprOn;
            }
        }
        else {
            if (PlayerPrefs.GetInt("soundbg") == 0)
            {
                _img.sprite = sprOff;
            }
            else
            {
                _img.sprite = sprOn;
            }
        }
    }

    void Update()
    {
        
    }

    public void ClickSound()
    {
        if (!soundbg)
        {
            // The toggle follows the stored value, not the current sprite. Only one of the two
            // soundbg branches runs per click.
            if (PlayerPrefs.GetInt("sound") == 0)
            {
                _img.sprite = sprOn;
                AudioControl.Instance.OpenAllSound();
                PlayerPrefs.SetInt("sound", 1);
            }
            else
            {
                _img.sprite = sprOff;
                AudioControl.Instance.StopAllSound();
                PlayerPrefs.SetInt("sound", 0);
            }
        }
        if (soundbg)
        {
            if (PlayerPrefs.GetInt("soundbg") == 0)
            {
                _img.sprite = sprOn;
                AudioControl.Instance.OpenSoundbg();
                PlayerPrefs.SetInt("soundbg", 1);
            }
            else
            {
                _img.sprite = sprOff;
                AudioControl.Instance.StopSoundbg();
                PlayerPrefs.SetInt("soundbg", 0);
            }
        }
    }

    public void OnRateButtonClick()
    {
        // Open rate link when user click on "rate" button
        Application.OpenURL("market://details?id=///");
    }
}
