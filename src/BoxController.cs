/*
 * Each grid slot tracks whether it holds a tile child and whether that tile is locked. When the
 * player presses an unlocked slot and drags at least 0.2 world units, the tile moves into an empty
 * side neighbour in ObjectManager.arraybox. The grid is 4x4 when typesmall is set and 5x5
 * otherwise, indexed as row*n+col. Each move updates arraycurent and pushes a copy onto
 * stackarraycurrent. On release, CheckWin runs repeatedly until _checkfail is set.
 */
using UnityEngine;

public class BoxController : MonoBehaviour
{
    public int row, col;
    public bool _OnMove, _child, _lock;
    Vector3 posmouse;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void UpdateLock()
    {
        // A slot with no child is empty and can receive a tile; only occupied slots get a lock
        // decision.
        if(transform.childCount > 0)
        {
            // This is level 1 with nothing saved under "starlv1", which reads 0 when absent. At
            // tutorial step 2 only the tile at row 2, col 1 may move; every other tile is locked.
            if(ManagerGame.instance.levelcurrent == 1 && PlayerPrefs.GetInt("starlv" + 1) == 0)
            {
                if(UIManager.instance.tutorialnumber != 2)
                {
                    _lock = true;
                }
                else if(row == 2 && col == 1)
                {
                    _lock = false;
                }
                else
                {
                    _lock = true;
                }
                _child = true;
            }
            else
            {
                // Start, win and lock tiles never move.
                if (transform.GetChild(0).tag == "boxstart" || transform.GetChild(0).tag == "boxwin" || transform.GetChild(0).tag == "boxlock")
                {
                    _lock = true;
                }
                else
                {
                    _lock = false;
                }
                _child = true;
            }
            
            
        }
        else
        {
            _child = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The lock is recomputed every frame because tiles change parent slots during play.
        UpdateLock();
        if (_lock)
        {
            return;
        }

        if (_OnMove && _child && !ObjectManager.instance._checkClear)
        {
            if (ObjectManager.instance.typesmall)
            {
                // Example: press at x=1.0 and cursor now at x=1.25 gives 0.25 >= 0.2, so a tile
                // not in column 3 moves to index row*4+col+1. This is an else-if chain, so at most
                // one direction is tried per frame, with right, then left, then up, then down
                // taking precedence.
                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - posmouse.x >= 0.2f && col != 3)
                {
                    CheckBox(4, row * 4 + col, row*4  + col + 1);

                }
                else if (-(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - posmouse.x) >= 0.2f && col != 0)
                {

                    CheckBox(4, row * 4 + col, row*4  + col - 1);

                }
                else if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - posmouse.y >= 0.2f && row != 0)
                {

                    // Rising world y moves to row-1, so row 0 is the top row.
                    CheckBox(4, row * 4 + col, (row - 1) * 4 + col);

                }
                else if (-(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - posmouse.y) >= 0.2f && row != 3)
                {
                    
                    CheckBox(4, row * 4 + col, (row + 1) * 4 + col);

                }
            }
            else if(ObjectManager.instance.typesmall == false)
            {
                // Same rules for the 5x5 grid, whose edges are column 4 and row 4.
                if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - posmouse.x >= 0.2f && col != 4)
                {

                    CheckBox(5, row * 5 + col, row * 5 + col + 1);

                }
                else if (-(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - posmouse.x) >= 0.2f && col != 0)
                {

                    CheckBox(5, row * 5 + col, row * 5 + col - 1);

                }
                else if (Camera.main.ScreenToWorldPoint(Input.mousePosition).y - posmouse.y >= 0.2f && row != 0)
                {

                    CheckBox(5, row * 5 + col, (row - 1) * 5 + col);

                }
                else if (-(Camera.main.ScreenToWorldPoint(Input.mousePosition).y - posmouse.y) >= 0.2f && row != 4)
                {

                    CheckBox(5, row * 5 + col, (row + 1) * 5 + col);

                }
            }

           
        }

    }
    
    /// <summary>
    /// n is the grid side length. If the target is occupied nothing happens and the drag stays
    /// active, so a later frame may try another direction.
    /// </summary>
    void CheckBox(int n, int indexcurrent, int indexnext)
    {

        
        if (ObjectManager.instance.arraybox[indexnext].GetComponent<BoxController>()._child == false)
        {
            AudioControl.Instance.aumove.Play();
            ObjectManager.instance.arraybox[indexcurrent].transform.GetChild(0).transform.position = ObjectManager.instance.arraybox[indexnext].transform.position;
            ObjectManager.instance.arraybox[indexcurrent].transform.GetChild(0).transform.SetParent(ObjectManager.instance.arraybox[indexnext].transform);
            // The target is marked occupied at once, before its own Update recomputes it from the
            // new child.
            ObjectManager.instance.arraybox[indexnext].GetComponent<BoxController>()._child = true;
            // -1 marks an empty cell in arraycurent.
            ObjectManager.instance.arraycurent[indexcurrent] = -1;
            ObjectManager.instance.arraycurent[indexnext] = ObjectManager.instance.arraybox[indexnext].transform.GetChild(0).GetComponent<Box>().numberID;
            ObjectManager.instance.numberwave++;
            // Layout of arraycurent: cells 0 to n*n-1 hold tile IDs, n*n to n*n+2 hold three slot
            // indices, and n*n+3 holds the move count. For n=4 that is IDs 0–15, slots 16–18 and
            // the count at 19.
            ObjectManager.instance.arraycurent[n * n + 3] = ObjectManager.instance.numberwave;
            // Any of the three stored slot indices equal to the old slot is moved to the new slot,
            // so it follows the tile.
            for(int i = 0; i < 3; i++)
            {
                if(indexcurrent == ObjectManager.instance.arraycurent[n*n + i])
                {
                    ObjectManager.instance.arraycurent[n * n + i] = indexnext;
                }                
            }

            // The copy covers indices 0 to n*n+2, so the move count at n*n+3 is not part of the
            // snapshot.
            int[] snapshot = new int[n*n + 3];
            for(int i = 0; i < n * n + 3; i++)
            {
                snapshot[i] = ObjectManager.instance.arraycurent[i];
            }
            ObjectManager.instance.stackarraycurrent.Push(snapshot);

            // The drag ends and this slot becomes empty, so one press moves a tile at most once.
            this._child = false;
            this._OnMove = false;                   
        }

        

                    
    }
    private void OnMouseDown()
    {
        // Presses are ignored after a win or while the shop panel is shown.
        if(ObjectManager.instance._chekWinmanager == true || ManagerGame.instance.panelshop.activeInHierarchy)
        {
            return;
        }
        // Path tracing restarts from the start tile, and the slot that holds it is added to Gdir.
        ObjectManager.instance.boxcurrent = ObjectManager.instance.boxstart;
        ObjectManager.instance.Gdir.Add(ObjectManager.instance.boxstart.transform.parent.gameObject);
        // This is the drag origin in world units that Update compares against.
        posmouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _OnMove = true;
        ObjectManager.instance._checkfail = false;


    }

    private void OnMouseUp()
    {
        _OnMove = false;
            

        // CheckWin runs up to 25 times and stops once _checkfail is set, clearing Gdir at that
        // point; if the flag never gets set, Gdir is not cleared here.
        for (int i = 0; i < 25; i++)
        {
            if (ObjectManager.instance._checkfail)
            {

                ObjectManager.instance.Gdir.Clear();
                
                return;
            }
            ObjectManager.instance.CheckWin(ObjectManager.instance.lenght);
        }

        
    }

}
