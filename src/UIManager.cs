/*
 * Drives the in-level HUD. Each frame it shows the saved Money and the current level, copies the
 * star count from ObjectManager into three star images, and after a win counts up the "+ N" stars
 * text in half-second steps. WinGame saves progress in PlayerPrefs (unlocked level, best stars per
 * level, total star score) and opens the win panel, and _checkwin blocks repeat wins and starts
 * the count-up. On enable the panels are hidden, and on level 1 with no saved stars a two-page
 * tutorial opens that TutorialFU steps through.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour {
    public static UIManager instance = new UIManager();
    public GameObject panelwin, panelpause,paneltutorial;
    public GameObject[] imageguide;
    public Text txtnumber, txtwnumberstart, txtlv, txtguide;
    public Animator animstartone, animstartwo, animstartthree, animdeincree;
    public Image startone, startwo, startthree;
    public bool _checkwin;
    float time;
    bool _load;
    private float timestar;
    public bool _hint;
    private float timehint;
    public int tutorialnumber;
    private string[] tutorial = { "Used to restore a step while playing", "Used to indicate the correct path ( 20$ for one use )" };
    // Use this for initialization
    private void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }
    void OnEnable () {
        txtwnumberstart.text = "+ 0" ;
        panelwin.SetActive(false);
        panelpause.SetActive(false);
        // PlayerPrefs gives 0 for a missing key, so the tutorial opens on a first play of level 1
        // and stays hidden once that level has stars saved.
        if (ManagerGame.instance.levelcurrent == 1 && PlayerPrefs.GetInt("starlv" + 1) == 0)
        {
            paneltutorial.SetActive(true);
            txtguide.text = tutorial[0];
            imageguide[0].SetActive(true);
            imageguide[1].SetActive(false);
            tutorialnumber = 0;
        }
        _checkwin = false ;
        // Resetting here lets the star count-up start again from zero when the UI is enabled for
        // another attempt.
        timestar = 0;
    }
	
	// Update is called once per frame
	void Update () {
        animdeincree.SetBool("hint", _hint);
        txtnumber.text = PlayerPrefs.GetInt("Money").ToString();
        txtlv.text = ManagerGame.instance.levelcurrent.ToString();
        OnStart();
        OnStartWin();
        if (_hint)
        {
            // _hint stays true for 0.6 seconds of frame time, then clears, which ends the
            // animator's hint state.
            timehint += Time.deltaTime;
            if (timehint >= 0.6f)
            {
                _hint = false;
                timehint = 0;
            }
        }
    }
    void OnStartWin()
    {
        if (!_checkwin)
        {
            return;
        }
        // Each half-second window can reveal one more star. For example, with numberstar 2 the
        // text reads "+ 1" at 0.7 s and "+ 2" at 1.2 s. After 2 s no branch matches, so the last
        // text stays.
        timestar += Time.deltaTime ;
        if (timestar >= 0.5f && timestar < 1)
        {
            if (ObjectManager.instance.numberstar >= 1)
            {
                txtwnumberstart.text = "+ 1";
            }
        }
        else if (timestar >= 1 && timestar < 1.5f)
        {
            if (ObjectManager.instance.numberstar >= 2)
            {
                txtwnumberstart.text = "+ 2";
            }
        }
        else if (timestar >= 1.5f && timestar < 2)
        {
            if (ObjectManager.instance.numberstar >= 3)
            {
                txtwnumberstart.text = "+ 3";
            }
        }
    }
    void OnStart()
    {
        // With numberstarplrf 2, the first two images get the filled sprite and the third gets the
        // empty one, and the second star's animator is switched on. Values above 3 match no branch
        // and leave the images as they were.
        if (ObjectManager.instance.numberstarplrf == 1)
        {
            animstartone.enabled = true;
            startone.sprite = ManagerGame.instance.start;
            startwo.sprite = ManagerGame.instance.nonestart;
            startthree.sprite = ManagerGame.instance.nonestart;
        }else if (ObjectManager.instance.numberstarplrf == 2)
        {
            animstartwo.enabled = true;
            startone.sprite = ManagerGame.instance.start;
            startwo.sprite = ManagerGame.instance.start;
            startthree.sprite = ManagerGame.instance.nonestart;
        }else if (ObjectManager.instance.numberstarplrf == 3)
        {
            animstartthree.enabled = true;
            startone.sprite = ManagerGame.instance.start;
            startwo.sprite = ManagerGame.instance.start;
            startthree.sprite = ManagerGame.instance.start;
        }else if (ObjectManager.instance.numberstarplrf <= 0)
        {
            startone.sprite = ManagerGame.instance.nonestart;
            startwo.sprite = ManagerGame.instance.nonestart;
            startthree.sprite = ManagerGame.instance.nonestart;
        }
    }
    public void WinGame()
    {
        if (_checkwin == true)
        {
            return;
        }
        ManagerGame.instance.sumstar = 0;
        AudioControl.Instance.auwin.Play();
        // Progress advances only when this level is not behind the saved one. With lvcurent 3,
        // winning level 3 makes it 4, but winning level 2 leaves it at 3.
        if (PlayerPrefs.GetInt("lvcurent") <= ManagerGame.instance.levelcurrent)
        {
            PlayerPrefs.SetInt("lvcurent", PlayerPrefs.GetInt("lvcurent") + 1);
        }
        // Only a better star result replaces the stored one for this level.
        if(ObjectManager.instance.numberstar > PlayerPrefs.GetInt("starlv" + ManagerGame.instance.levelcurrent))
        {
            PlayerPrefs.SetInt("starlv" + ManagerGame.instance.levelcurrent, ObjectManager.instance.numberstar);
        }
        // Sums the saved keys starlv1 through starlvN, where N is the count of arrlv.
        for (int i = 0; i < ManagerGame.instance.arrlv.Count; i++)
        {
            ManagerGame.instance.sumstar += PlayerPrefs.GetInt("starlv" + (i + 1));
        }
        // score holds the highest star total ever reached.
        if(ManagerGame.instance.sumstar > PlayerPrefs.GetInt("score"))
        {
            PlayerPrefs.SetInt("score", ManagerGame.instance.sumstar);
            ManagerGame.instance.sumstar = 0;
        }
        panelwin.SetActive(true);
        _checkwin = true;
    }
    public void TutorialFU()
    {
        // The first press turns to page two. A later press closes the panel and shows the hand
        // guide.
        if (tutorialnumber == 0)
        {
            txtguide.text = tutorial[1];
            imageguide[0].SetActive(false);
            imageguide[1].SetActive(true);
            tutorialnumber = 1;
        }
        else
        {
            ManagerGame.instance.handtutorial.SetActive(true);
            paneltutorial.SetActive(false);
            tutorialnumber = 2;
        }
    }
}
