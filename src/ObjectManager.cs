/*
 * Builds the board for ManagerGame.levelcurrent and traces the road through it once play starts.
 * OnEnable resets the per-level flags, picks the 4x4 or 5x5 grid from the length of the level
 * array and calls SelectLV, which places one tile prefab under each grid cell and marks star and
 * hint cells. CheckWin then moves boxcurrent one cell per call along connected road exits, using
 * CheckBox to test and close the neighbour's matching entry, and appends each cell reached to
 * Gdir. Player follows Gdir after _chekWinmanager is set, and on its win trigger calls BoomBox to
 * blow up the tiles off the path.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ObjectManager : MonoBehaviour
{
    public static ObjectManager instance = new ObjectManager();

    /// <summary>
    /// Grid width n, 4 or 5, set in OnEnable.
    /// </summary>
    public int lenght;
    public int numberwave;
    public int numberstar;
    public int numberstarplrf;
    public bool typesmall;

    /// <summary>
    /// Grid cells in the order the trace reaches them; Player walks through them and BoomBox spares
    /// them.
    /// </summary>
    public List<GameObject> Gdir = new List<GameObject>();

    /// <summary>
    /// Set when the trace reaches the win box; Player starts moving on it and ManagerGame.ShowShop
    /// refuses to open while it holds.
    /// </summary>
    public bool _chekWinmanager;
    public bool _checkfail;
    public bool _checkStart;
    public bool _checkClear;

    public GameObject boom;
    public Transform particle;
    public GameObject[] box4x4;
    public GameObject[] box5x5;
    /// <summary>
    /// Cells of the active grid in row-major order, at index row * n + col.
    /// </summary>
    public GameObject[] arraybox;
    public int[] arraycurent;
    public GameObject boxstart;
    public GameObject boxcurrent;
    public Stack<int[]> stackarraycurrent = new Stack<int[]>();


    //Hint
    public bool bhint;
    public float timehint;
    /// <summary>
    /// Position in the level's hint list that _Hint will reveal next.
    /// </summary>
    int indexhint;
    // Use this for initialization
    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Runs each time the board is enabled, so re-enabling it replays the current level from its
    /// start state; ClearBoxManager empties both grids before SelectLV fills the chosen one.
    /// </summary>
    private void OnEnable()
    {
        ClearParticle();
        _checkClear = false;
        _checkfail = false;
        _checkStart = true;
        _chekWinmanager = false;
        numberstar = 0;
        Gdir.Clear();
        stackarraycurrent.Clear();
        numberstarplrf = PlayerPrefs.GetInt("starlv" + ManagerGame.instance.levelcurrent);
        // A 4x4 level has 16 tiles plus three star indices, 19 entries in all; a longer array uses
        // the 5x5 grid, 25 + 3 = 28. Child 0 of this object holds the small grid and child 1 the
        // large one.
        if (ManagerGame.instance.arrlv[ManagerGame.instance.levelcurrent - 1].Length <= 19)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            arraybox = new GameObject[box4x4.Length];
            for (int i = 0; i < arraybox.Length; i++)
            {
                arraybox[i] = box4x4[i];
            }
            lenght = 4;
            typesmall = true;
        }
        if (ManagerGame.instance.arrlv[ManagerGame.instance.levelcurrent - 1].Length > 19)
        {

            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).gameObject.SetActive(true);
            arraybox = new GameObject[box5x5.Length];
            for (int i = 0; i < arraybox.Length; i++)
            {
                arraybox[i] = box5x5[i];
            }
            lenght = 5;
            typesmall = false;
        }
        ClearBoxManager();
        if (typesmall)
        {
            SelectLV(ManagerGame.instance.levelcurrent, ManagerGame.instance.arrlv[ManagerGame.instance.levelcurrent - 1].Length);
        }
        else
        {
            SelectLV(ManagerGame.instance.levelcurrent, ManagerGame.instance.arrlv[ManagerGame.instance.levelcurrent - 1].Length);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_checkStart)
        {
            // Looked up by tag again on every frame while the level is in its start state.
            boxstart = GameObject.FindGameObjectWithTag("boxstart").gameObject;
        }
        if (bhint)
        {
            _Hint();
        }
        // A tap while no hint animation runs hides every hint sprite again, so revealed hints stay
        // visible only until the next tap after the animation ends.
        if (Input.GetMouseButtonDown(0))
        {
            if (!bhint)
            {
                int[] hintpoint = ManagerGame.instance.arrhintpoint[ManagerGame.instance.levelcurrent - 1];
                for (int i = 0; i < hintpoint.Length; i++)
                {
                    arraybox[hintpoint[i]].GetComponent<SpriteRenderer>().enabled = false;
                }
            }

        }
    }
    /// <summary>
    /// length is the full level array length; the first length-3 entries are tiles (negative means
    /// empty) and the last three are indices of tiles that carry a star.
    /// </summary>
    public void SelectLV(int lv, int length)
    {
        // arraycurent gets every entry of the level, star indices included, plus one spare slot at
        // the end that stays 0.
        arraycurent = new int[length + 1];
        int[] level = ManagerGame.instance.arrlv[lv - 1];
        for (int i = 0; i < length; i++)
        {
            // Only the first length - 3 entries are tiles; the last three are still copied into
            // arraycurent below.
            if (i < length - 3)
            {
                if (level[i] >= 0)
                {
                    GameObject tile = Instantiate(ManagerGame.instance.arrayPrefabs[level[i]], arraybox[i].transform.position, Quaternion.identity);
                    tile.transform.SetParent(arraybox[i].transform);
                    tile.transform.localScale = new Vector3(1, 1, 1);
                    // The tile's first child is its star, shown when this cell index equals one of
                    // the three trailing entries; for a 4x4 level whose entries 16 to 18 are 2, 9
                    // and 14, stars light on cells 2, 9 and 14.
                    for (int j = 0; j < 3; j++)
                    {
                        if (i == level[length - 3 + j])
                        {
                            tile.transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }

                }
                //Hint
                int[] hintpoint = ManagerGame.instance.arrhintpoint[lv - 1];
                int[] hinttype = ManagerGame.instance.arrhinttype[lv - 1];
                // Hint cells get their sprite here but stay hidden until _Hint reveals them; the
                // hint list is checked for every cell, empty or not.
                for (int j = 0; j < hintpoint.Length; j++)
                {
                    if (i == hintpoint[j])
                    {
                        arraybox[i].GetComponent<SpriteRenderer>().sprite = ManagerGame.instance.arrhint[hinttype[j]];
                        arraybox[i].GetComponent<SpriteRenderer>().enabled = false;
                    }
                }
            }
            arraycurent[i] = level[i];

        }
        // Pushes level as loaded from arrlv, not arraycurent.
        stackarraycurrent.Push(level);
        _checkStart = true;
        boxstart = GameObject.FindGameObjectWithTag("boxstart").gameObject;
    }

    /// <summary>
    /// Advances the trace by at most one cell per call; n is the grid width. The open exits in the
    /// current box's arrroadcurrent are tried in the order up, right, down, left, and only the
    /// first open one is followed. A move succeeds only when CheckBox finds the neighbour's
    /// opposite road open; otherwise _checkfail is set and boxcurrent stays put. Reaching a box
    /// tagged boxwin sets the win flag, but the same call still tries that box's exits.
    /// </summary>
    public void CheckWin(int n)
    {
        if (_checkStart && !_chekWinmanager && boxcurrent != null)
        {
            if (boxcurrent.tag == "boxwin")
            {
                _chekWinmanager = true;
                _checkStart = false;
                if (ManagerGame.instance.handtutorial.activeInHierarchy)
                    ManagerGame.instance.handtutorial.SetActive(false);
            }
            //up
            if (boxcurrent.GetComponent<Box>().arrroadcurrent[0])
            {
                if (CheckBox(boxcurrent.GetComponentInParent<BoxController>().row, boxcurrent.GetComponentInParent<BoxController>().col, 0, n))
                {
                    // The neighbour index is row-major: with n = 4 at row 2, col 1, up is (2 - 1)
                    // * 4 + 1 = 5 and right is 2 * 4 + 1 + 1 = 10. The new boxcurrent is that
                    // cell's tile, and the cell itself is added to Gdir.
                    boxcurrent = arraybox[(boxcurrent.GetComponentInParent<BoxController>().row - 1) * n + boxcurrent.GetComponentInParent<BoxController>().col].transform.GetChild(0).gameObject;
                    Gdir.Add(boxcurrent.transform.parent.gameObject);
                }
                else
                {
                    _checkfail = true;
                }
            }
            //right
            else if (boxcurrent.GetComponent<Box>().arrroadcurrent[1])
            {
                if (CheckBox(boxcurrent.GetComponentInParent<BoxController>().row, boxcurrent.GetComponentInParent<BoxController>().col, 1, n))
                {
                    boxcurrent = arraybox[boxcurrent.GetComponentInParent<BoxController>().row * n + boxcurrent.GetComponentInParent<BoxController>().col + 1].transform.GetChild(0).gameObject;
                    Gdir.Add(boxcurrent.transform.parent.gameObject);
                }
                else
                {
                    _checkfail = true;
                }
            }
            //down
            else if (boxcurrent.GetComponent<Box>().arrroadcurrent[2])
            {
                if (CheckBox(boxcurrent.GetComponentInParent<BoxController>().row, boxcurrent.GetComponentInParent<BoxController>().col, 2, n))
                {
                    boxcurrent = arraybox[(boxcurrent.GetComponentInParent<BoxController>().row + 1) * n + boxcurrent.GetComponentInParent<BoxController>().col].transform.GetChild(0).gameObject;
                    Gdir.Add(boxcurrent.transform.parent.gameObject);
                }
                else
                {
                    _checkfail = true;
                }
            }
            //left
            else if (boxcurrent.GetComponent<Box>().arrroadcurrent[3])
            {
                if (CheckBox(boxcurrent.GetComponentInParent<BoxController>().row, boxcurrent.GetComponentInParent<BoxController>().col, 3, n))
                {
                    boxcurrent = arraybox[boxcurrent.GetComponentInParent<BoxController>().row * n + boxcurrent.GetComponentInParent<BoxController>().col - 1].transform.GetChild(0).gameObject;
                    Gdir.Add(boxcurrent.transform.parent.gameObject);
                }
                else
                {
                    _checkfail = true;
                }
            }
        }
    }
    /// <summary>
    /// Tests whether the road leaving (row, col) by exit 0 up, 1 right, 2 down or 3 left meets a
    /// tile whose opposite road is open: up pairs with the neighbour's down (2), right with its
    /// left (3), and so on. On a match that neighbour road is switched off, so once the trace
    /// stands on the neighbour its way back is no longer an open exit and the trace cannot bounce
    /// between two tiles. An empty neighbour cell returns false.
    /// </summary>
    bool CheckBox(int row, int col, int exit, int n)
    {
        bool _check = false;
        // A road that leads off the board is broken.
        if ((exit == 0 && row == 0) || (exit == 1 && col == n - 1) || (exit == 2 && row == n - 1) || (exit == 3 && col == 0))
        {
            return false;
        }
        //up
        if (exit == 0)
        {
            if (arraybox[(row - 1) * n + col].transform.childCount <= 0)
            {
                return false;
            }
            if (arraybox[(row - 1) * n + col].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[2])
            {
                arraybox[(row - 1) * n + col].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[2] = false;
                _check = true;
            }
        }
        //right
        else if (exit == 1)
        {
            if (arraybox[row * n + col + 1].transform.childCount <= 0)
            {
                return false;
            }
            if (arraybox[row * n + col + 1].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[3])
            {
                arraybox[row * n + col + 1].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[3] = false;
                _check = true;
            }
        }
        //down
        else if (exit == 2)
        {
            if (arraybox[(row + 1) * n + col].transform.childCount <= 0)
            {
                return false;
            }
            if (arraybox[(row + 1) * n + col].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[0])
            {
                arraybox[(row + 1) * n + col].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[0] = false;
                _check = true;
            }
        }
        //left
        else if (exit == 3)
        {
            if (arraybox[row * n + col - 1].transform.childCount <= 0)
            {
                return false;
            }
            if (arraybox[row * n + col - 1].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[1])
            {
                arraybox[row * n + col - 1].transform.GetChild(0).GetComponent<Box>().arrroadcurrent[1] = false;
                _check = true;
            }
        }
        return _check;
    }
    /// <summary>
    /// Called on each frame while bhint is set, and reveals the next hint cell every 0.15 s. With
    /// three hints the cells appear at about 0.15, 0.30 and 0.45 s. After the third reveal
    /// indexhint is 3, which is greater than 3 - 1, so the index and timer reset and bhint clears
    /// in the same call.
    /// </summary>
    public void _Hint()
    {
        timehint = timehint + Time.deltaTime;
        if (timehint >= 0.15f)
        {
            int[] hintpoint = ManagerGame.instance.arrhintpoint[ManagerGame.instance.levelcurrent - 1];
            if (indexhint <= ManagerGame.instance.arrhintpoint[ManagerGame.instance.levelcurrent - 1].Length)
            {
                arraybox[hintpoint[indexhint]].GetComponent<SpriteRenderer>().enabled = true;
                indexhint++;
                timehint = 0;
            }
        }
        if (indexhint > ManagerGame.instance.arrhintpoint[ManagerGame.instance.levelcurrent - 1].Length - 1)
        {
            indexhint = 0;
            bhint = false;
            timehint = 0;
        }
    }
    /// <summary>
    /// Destroys the tile of each cell whose position matches no cell in Gdir and plays an explosion
    /// there, parented under particle so that ClearParticle can remove it later. Cells are matched
    /// by position with Vector3 ==, which Unity treats as approximate equality, not by reference.
    /// Empty cells are skipped.
    /// </summary>
    public void BoomBox()
    {
        for (int i = 0; i < arraybox.Length; i++)
        {
            bool check = false;
            for (int j = 0; j < Gdir.Count; j++)
            {
                if (arraybox[i].transform.position == Gdir[j].transform.position)
                {
                    check = true;
                }
            }
            if (!check)
            {
                if (arraybox[i].transform.childCount > 0)
                {
                    GameObject explosion = Instantiate(instance.boom, arraybox[i].transform.position, Quaternion.identity);
                    explosion.transform.SetParent(instance.particle);
                    Destroy(arraybox[i].transform.GetChild(0).gameObject);
                    explosion.GetComponent<ParticleSystem>().Play();
                }
            }
        }

    }

    /// <summary>
    /// Clears both grids whatever size the next level uses; only child 0 is destroyed, so each cell
    /// is expected to hold at most one tile.
    /// </summary>
    public void ClearBoxManager()
    {
        for (int i = 0; i < box4x4.Length; i++)
        {
            if (box4x4[i].transform.childCount > 0)
            {
                Destroy(box4x4[i].transform.GetChild(0).gameObject);
            }

        }
        for (int i = 0; i < box5x5.Length; i++)
        {
            if (box5x5[i].transform.childCount > 0)
            {
                Destroy(box5x5[i].transform.GetChild(0).gameObject);
            }

        }
    }
    /// <summary>
    /// Indexing forward while destroying works because Destroy takes effect only after the current
    /// frame, so childCount does not shrink during the loop.
    /// </summary>
    void ClearParticle()
    {
        for (int i = 0; i < particle.childCount; i++)
        {
            Destroy(particle.GetChild(i).gameObject);
        }
    }
}
