/*
 * Draws one level button on the level-select page every frame and starts that level when clicked.
 * The button's absolute level is Level plus 30 times ControllerSelectMap.indexScreenToMove. The
 * level counts as unlocked when PlayerPrefs "lvcurent" is at least that value, which picks the
 * unlocked or locked sprite set and shows the star overlay. The digits drawn come from Level
 * alone, not from the absolute level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLevel : MonoBehaviour
{
    private Image btimage;
    public int Level;
    public Image[] number = new Image[3];
    Image imgstart;
    GameObject unlock;

    /// <summary>
    /// Children are cached by position: child 0 holds three digit images (hundreds, tens, ones),
    /// and child 1 is the overlay whose Image shows the stars.
    /// </summary>
    private void OnEnable()
    {
        btimage = GetComponent<Image>();
        unlock = transform.GetChild(1).gameObject;
        imgstart = unlock.GetComponent<Image>();
        number[0] = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        number[1] = transform.GetChild(0).transform.GetChild(1).GetComponent<Image>();
        number[2] = transform.GetChild(0).transform.GetChild(2).GetComponent<Image>();
    }

    void Update()
    {
        // Because this runs in Update, the same buttons refresh whenever the page index changes.
        if (PlayerPrefs.GetInt("lvcurent") >= (Level + ControllerSelectMap.instance.indexScreenToMove * 30))
        {
            if (Level < 10)
            {
                number[2].sprite = ManagerGame.instance.spnumberunlock[Level];
            }
            else if (Level >= 10 && Level < 100)
            {
                // Two-digit case: Level 27 gives a = 2 and b = 7, and the hundreds image keeps
                // whatever sprite it already had.
                int a = Level / 10;
                int b = Level - (a * 10);
                number[1].sprite = ManagerGame.instance.spnumberunlock[a];
                number[2].sprite = ManagerGame.instance.spnumberunlock[b];
            }
            else 
            {
                // Three-digit case: Level 123 gives a = 1, b = 23, c = 2, d = 3.
                int a = Level /100 ;
                int b = Level - (a * 100);
                int c = b / 10;
                int d = b - (c * 10);
                number[0].sprite = ManagerGame.instance.spnumberunlock[a];
                number[1].sprite = ManagerGame.instance.spnumberunlock[c];
                number[2].sprite = ManagerGame.instance.spnumberunlock[d];
            }
            btimage.sprite = ManagerGame.instance.Unlock;
            unlock.SetActive(true);
        }
        else
        {
            if (Level < 10)
            {
                number[2].sprite = ManagerGame.instance.spnumberlock[Level];
            }
            else if (Level >= 10 && Level < 100)
            {
                int a = Level / 10;
                int b = Level - (a * 10);
                number[1].sprite = ManagerGame.instance.spnumberlock[a];
                number[2].sprite = ManagerGame.instance.spnumberlock[b];
            }
            else
            {
                int a = Level / 100;
                int b = Level - (a * 100);
                int c = b / 10;
                int d = b - (c * 10);
                number[0].sprite = ManagerGame.instance.spnumberlock[a];
                number[1].sprite = ManagerGame.instance.spnumberlock[c];
                number[2].sprite = ManagerGame.instance.spnumberlock[d];
            }
            btimage.sprite = ManagerGame.instance.Lock;
            unlock.SetActive(false);
        }

        // Only stored star counts from 0 to 3 pick a sprite from spstart; any other value leaves
        // the previous sprite in place.
        if (PlayerPrefs.GetInt("starlv" + (Level + ControllerSelectMap.instance.indexScreenToMove * 30)) >= 0 && PlayerPrefs.GetInt("starlv" + (Level + ControllerSelectMap.instance.indexScreenToMove * 30)) < 4)
        {
            imgstart.sprite = ManagerGame.instance.spstart[PlayerPrefs.GetInt("starlv" + (Level + ControllerSelectMap.instance.indexScreenToMove * 30))];
        }
    }

    public void NextLevel()
    {
        // Locked buttons ignore clicks. For unlocked ones, the absolute level becomes levelcurrent
        // before Main loads.
        if (PlayerPrefs.GetInt("lvcurent") >= (Level + ControllerSelectMap.instance.indexScreenToMove * 30))
        {
            ManagerGame.instance.levelcurrent = Level + ControllerSelectMap.instance.indexScreenToMove * 30;
            ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Main);
        }
    }
}
