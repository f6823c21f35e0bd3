/*
 * Moves the head along the traced path once ObjectManager flags a win, and reacts to what it
 * touches on the way. OnTriggerEnter2D runs for each box entered: it aims _dir straight at the
 * next Gdir cell, or, for a box whose tile holds a pivot, switches to orbiting that pivot with the
 * axis chosen by DirAround, and then advances index. Update applies that motion on each frame,
 * keeps heading toward the last cell once index passes the end of Gdir, and calls
 * UIManager.WinGame one second after the win trigger. Star and hint triggers update
 * ObjectManager's star counts and the saved hint count.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// World units per second for straight moves; the orbit adds two to it and uses the sum as
    /// degrees per frame.
    /// </summary>
    private float speed = 1.5f;
    public Vector2 _dir;

    //AroundGiun
    public bool _winplayer;
    float timewin;
    //Around
    public Transform point;
    private Vector3 _dirAround;
    private Vector3 posstar;
    public bool aroundgiun;
    private bool checkrun;
    /// <summary>
    /// Position in Gdir of the cell to head for next; starts at 1 and advances once for each new
    /// box entered.
    /// </summary>
    public int index = 1;
    /// <summary>
    /// Name of the last box handled, so a second trigger from the same box is ignored.
    /// </summary>
    public string nameBox = string.Empty;
    public string namehint = string.Empty;
    // Use this for initialization
    void Start()
    {
        nameBox = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        if (ObjectManager.instance._chekWinmanager)
        {
            if (index < ObjectManager.instance.Gdir.Count)
            {
                if (!aroundgiun)
                {
                    transform.Translate(_dir.normalized * speed * Time.deltaTime);
                }
                //around
                else
                {
                    // speed + 2 degrees a frame at 60 frames a second.
                    transform.RotateAround(point.position, _dirAround, (speed + 2) * 60 * Time.deltaTime);
                    // RotateAround also turns the head; zeroing the angles keeps the sprite
                    // upright while it orbits.
                    transform.eulerAngles = Vector3.zero;
                }
            }
            if (index >= ObjectManager.instance.Gdir.Count)
            {
                // Aimed only once, at the last path cell, and then held, so the head keeps moving
                // the same way past that cell.
                if (!checkrun)
                {
                    _dir = (ObjectManager.instance.Gdir[ObjectManager.instance.Gdir.Count - 1].transform.position - transform.position);
                    checkrun = true;
                }
                transform.Translate(_dir.normalized * speed * Time.deltaTime);
            }
        }
        if (_winplayer)
        {
            timewin += Time.deltaTime;
            // WinGame runs once, one second after the win trigger, and then the timer and flag are
            // reset.
            if (timewin >= 1)
            {
                UIManager.instance.WinGame();
                timewin = 0;
                _winplayer = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "start")
        {
            // Skips a star at the position of the one just collected; Destroy is deferred, and
            // this stops one star from being counted twice.
            if (col.transform.position == posstar)
                return;
            AudioControl.Instance.aucollstar.Play();
            ObjectManager.instance.numberstar += 1;
            // numberstarplrf keeps the best of the saved stars and this run's count; with 2 saved
            // and three collected it becomes 3.
            if (ObjectManager.instance.numberstar > ObjectManager.instance.numberstarplrf)
            {
                ObjectManager.instance.numberstarplrf = ObjectManager.instance.numberstar;
            }
            Destroy(col.gameObject);
            posstar = col.transform.position;

        }
        if (col.gameObject.tag == "win")
        {
            if (_winplayer)
            {
                return;
            }
            // Set once, so the off-path tiles are blown up a single time.
            _winplayer = true;
            ObjectManager.instance.BoomBox();
        }
        if (col.gameObject.tag == "Hint")
        {
            if (col.gameObject.name == namehint)
            {
                return;
            }
            // Adds one to the saved hint count for each distinct hint object touched, told apart
            // by name.
            PlayerPrefs.SetInt("hint", PlayerPrefs.GetInt("hint") + 1);
            namehint = col.gameObject.name;

        }
        if (col.gameObject.tag == "boxP")
        {
            if (col.gameObject.name == nameBox)
            {
                return;
            }
            if (index < ObjectManager.instance.Gdir.Count)
            {
                // A tile with more than one child has a pivot as child 1 and is treated as a
                // curve; otherwise the head aims straight at the next path cell.
                if (col.gameObject.transform.GetChild(0).transform.childCount > 1)
                {
                    transform.eulerAngles = Vector3.zero;
                    aroundgiun = true;
                    point = col.gameObject.transform.GetChild(0).transform.GetChild(1).transform;


                    DirAround();


                }
                else
                {

                    aroundgiun = false;
                    if (index < ObjectManager.instance.Gdir.Count)
                    {
                        _dir = (ObjectManager.instance.Gdir[index].transform.position - transform.position);
                    }


                }
                index++;

            }
            nameBox = col.gameObject.name;
        }
    }
    /// <summary>
    /// Picks the orbit axis from the direction of travel, from Gdir[index - 1] to Gdir[index], and
    /// the curve's AroundType. In Unity's 2D view a positive angle about Vector3.forward turns
    /// counterclockwise and about Vector3.back turns clockwise. Moving right into AroundType 1
    /// turns clockwise, and moving up into the same type turns counterclockwise. A combination with
    /// no case keeps the axis from the previous curve.
    /// </summary>
    void DirAround()
    {
        if (ObjectManager.instance.Gdir[index].transform.position.x > ObjectManager.instance.Gdir[index - 1].transform.position.x)
        {
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 1)
            {
                _dirAround = Vector3.back;
            }
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 2)
            {
                _dirAround = Vector3.forward;
            }
        }
        if (ObjectManager.instance.Gdir[index].transform.position.x < ObjectManager.instance.Gdir[index - 1].transform.position.x)
        {
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 3)
            {
                _dirAround = Vector3.back;
            }
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 4)
            {
                _dirAround = Vector3.forward;
            }
        }
        if (ObjectManager.instance.Gdir[index].transform.position.y > ObjectManager.instance.Gdir[index - 1].transform.position.y)
        {
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 1)
            {
                _dirAround = Vector3.forward;
            }
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 4)
            {
                _dirAround = Vector3.back;
            }
        }
        if (ObjectManager.instance.Gdir[index].transform.position.y < ObjectManager.instance.Gdir[index - 1].transform.position.y)
        {
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 2)
            {
                _dirAround = Vector3.back;
            }
            if (ObjectManager.instance.Gdir[index].transform.GetChild(0).GetComponent<Box>().AroundType == 3)
            {
                _dirAround = Vector3.forward;
            }
        }

    }
}
