/*
 * Level-select pager with two scroll panels that take turns being the visible page. NextScreen and
 * PreScreen change indexScreenToMove and place the idle panel 720 local units right or left of the
 * other. They also set its page title, scroll both contents toward the row of the last unlocked
 * level, and raise a flag. While the flag is set, Update calls MoveToScreen each frame, easing the
 * new panel toward the screen centre and shifting the rest by the same amount until it is within
 * half a pixel. Money and the page counter are refreshed each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerSelectMap : MonoBehaviour
{
    public GameObject[] scolls;
    public GameObject scollParent;
    public int numberpanel;
    int panelcurrent;
    int lenScolls;
    public int indexScreenToMove = 0;
    public Vector2 middleScreen;
    public Vector2 limitLeft;
    public Vector2 limitRight;
    public static ControllerSelectMap instance = new ControllerSelectMap();
    bool isChangeQickScreen = false;
    private string[] namescoll = new string[]{ "Mercury","Venus", "Earth", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune" };
    public Text txtpape;
    public Text Money;
    public Text Money2;
    public Text[] namescollcurrent;
    public Transform Contentone;
    public Transform Contenttwo;

    public float speedScollHorizontol = 10f;

    private void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }
    void Start()
    {
        // scolls is rebuilt from scollParent's children, replacing whatever was assigned in the
        // inspector.
        lenScolls = scollParent.transform.childCount;
        scolls = new GameObject[lenScolls];

        for (int i = 0; i < scollParent.transform.childCount; i++)
        {
            scolls[i] = scollParent.transform.GetChild(i).gameObject;
        }

        // These are screen-pixel points taken from the viewport; middleScreen is the target of the
        // slide.
        middleScreen = Camera.main.ViewportToScreenPoint(new Vector2(0.5f, 0.5f));
        limitLeft = Camera.main.ViewportToScreenPoint(new Vector2(0f, 0.5f));
        limitRight = Camera.main.ViewportToScreenPoint(new Vector2(1, 0.5f));
    }
    private void Update()
    {
       Money.text = PlayerPrefs.GetInt("Money").ToString();
       Money2.text = PlayerPrefs.GetInt("Money").ToString();
        // One page per entry of namescoll, eight in all.
        txtpape.text = (indexScreenToMove + 1) + "/" + namescoll.Length;

        if (isChangeQickScreen)
        {
            MoveToScreen(panelcurrent);
        }
    }

    public void NextScreen()
    {
        // numberpanel is the highest page index allowed.
        if (indexScreenToMove >= numberpanel)
        {
            return;
        }

        indexScreenToMove += 1;

        // The panels alternate: the one not on screen becomes current and is placed beside the
        // shown one, so the slide brings it into view.
        if (panelcurrent == 0)
        {
            panelcurrent = 1;
            scolls[panelcurrent].transform.localPosition = scolls[0].transform.localPosition + new Vector3(720, 0);
        }
        else
        {
            panelcurrent = 0;
            scolls[panelcurrent].transform.localPosition = scolls[1].transform.localPosition + new Vector3(720, 0);
        }
        namescollcurrent[panelcurrent].text = namescoll[indexScreenToMove] +"\n-------------";
        int row = 1136;
        // This finds the zero-based row of the last unlocked level on this page, at three levels
        // per row and 142 units per row. Example: lvcurent 37 on page 1 gives 7, and 7/3 = 2.33,
        // so row 2 and y 284. lvcurent 36 gives exactly 2.0, so row 1 and y 142. The starting
        // value 1136 is always overwritten.
        float levelOnPage = PlayerPrefs.GetInt("lvcurent") - (instance.indexScreenToMove * 30);
        float rows = levelOnPage /3;
        if (rows - (int)rows > 0)
        {
            row = (int)rows;
        }
        else
        {
            row = (int)rows  -1;
        }

        // Both contents get the same offset because either panel may be the one shown.
        Contentone.localPosition = new Vector3(0, row*142);
        Contenttwo.localPosition = new Vector3(0, row*142);

        isChangeQickScreen = true;
    }

    public void PreScreen()
    {
        if (indexScreenToMove <= 0)
        {
            return;
        }

        indexScreenToMove -= 1;

        if (panelcurrent == 0)
        {
            panelcurrent = 1;
            scolls[panelcurrent].transform.localPosition = scolls[0].transform.localPosition - new Vector3(720, 0);
        }
        else
        {
            panelcurrent = 0;
            scolls[panelcurrent].transform.localPosition = scolls[1].transform.localPosition - new Vector3(720, 0);
        }

        namescollcurrent[panelcurrent].text = namescoll[indexScreenToMove] + "\n-------------";
        int row = 1136;
        // Same row calculation as NextScreen, applied to the new page.
        float levelOnPage = PlayerPrefs.GetInt("lvcurent") - instance.indexScreenToMove * 30;
        float rows = levelOnPage / 3;
        if (rows - (int)rows > 0)
        {
            row = (int)rows;
        }
        else
        {
            row = (int)rows - 1;
        }

        Contentone.localPosition = new Vector3(0, row * 142);
        Contenttwo.localPosition = new Vector3(0, row * 142);

        isChangeQickScreen = true;
    }

    private void MoveToScreen(int indexScreen)
    {
        var currentPosition = scolls[indexScreen].transform.position;

        // Each frame covers the fraction speedScollHorizontol * deltaTime of the remaining
        // distance, e.g. 10 * 0.016 = 16%, so the slide slows as it nears the centre.
        scolls[indexScreen].transform.position = Vector3.Lerp(scolls[indexScreen].transform.position, middleScreen, speedScollHorizontol * Time.deltaTime);

        var selectedPosition = scolls[indexScreen].transform.position;

        var deltaPosition = selectedPosition - currentPosition;

        for (int i = 0; i < lenScolls; i++)
        {
            if (i != indexScreen)
            {
                // The other panels move by the same delta, so the spacing between panels stays
                // fixed.
                scolls[i].transform.position += deltaPosition;
            }
        }

        // Lerp never lands exactly on the target, so this half-pixel tolerance is what ends the
        // slide.
        if (Mathf.Abs(scolls[indexScreen].transform.position.x - middleScreen.x) <= 0.5f)
        {
            isChangeQickScreen = false;
        }
    }
}
