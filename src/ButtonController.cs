/*
 * Handles the in-game buttons: pause and resume through Time.timeScale, moves between scenes via
 * ScenesManager, undo, and paid hints. Undo works on ObjectManager's stack of int[] board
 * snapshots. UndoCT drops the newest snapshot and clears the board, then UndoLV rebuilds the board
 * from the previous snapshot and pushes it back as the new top. Every scene change first sets
 * Time.timeScale to 1, so a paused game is not carried into the next scene. The GamePlay variants
 * also run AdsWin, which shows an interstitial once ManagerGame.timeads reaches Const.timeShowAds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ButtonController : MonoBehaviour
{
    public void Pause()
    {
        // The game cannot be paused once the win flag is set, so the pause panel never covers the
        // win state.
        if (ObjectManager.instance._chekWinmanager)
        {
            return;
        }
        UIManager.instance.panelpause.SetActive(true);
        // A time scale of zero freezes anything driven by scaled time until Resume or a scene
        // change sets it back to 1.
        Time.timeScale = 0;
    }
    public void NextLevel()
    {
        Time.timeScale = 1;
        // On the last level this returns to Home instead of loading past the end. For example,
        // with 50 entries in arrlv, levelcurrent 50 goes Home, while 49 becomes 50 and reloads
        // Main.
        if (ManagerGame.instance.levelcurrent >= ManagerGame.instance.arrlv.Count)
        {
            ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Home);
            return;
        }
        ManagerGame.instance.levelcurrent++;
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Main);
    }
    public void Resume()
    {
        Time.timeScale = 1;
        UIManager.instance.panelpause.SetActive(false);
    }
    public void Replay()
    {
        Time.timeScale = 1;
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Main);
    }
    public void Home()
    {
        Time.timeScale = 1;
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Home);
    }

    public void SelectLV()
    {
        Time.timeScale = 1;
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.SelectLevel);
    }

    public void UndoCT()
    {
        // PlayerPrefs.GetInt yields 0 for a missing key, so undo is blocked on level 1 until a
        // star score is stored for it; Hint uses the same guard.
        if (ManagerGame.instance.levelcurrent == 1 && PlayerPrefs.GetInt("starlv" + 1) == 0)
        {
            return;
        }
        if (ObjectManager.instance._chekWinmanager)
        {
            return;
        }
        // Two snapshots are needed: the top one is the present board and the one below it is the
        // state to restore.
        if (ObjectManager.instance.stackarraycurrent.Count >= 2)
        {
            ObjectManager.instance._checkClear = true;
            // Example: with 3 snapshots, numberwave becomes 2; after two pops and the push in
            // UndoLV the stack holds 2 again, matching it.
            ObjectManager.instance.numberwave = ObjectManager.instance.stackarraycurrent.Count - 1;
            ObjectManager.instance.stackarraycurrent.Pop();
            // The board is cleared before UndoLV instantiates pieces, so old and restored pieces
            // never share a box.
            ObjectManager.instance.ClearBoxManager();
            int[] snapshot = ObjectManager.instance.stackarraycurrent.Pop();
          
                UndoLV(snapshot);
        }
    }

    public void UndoLV(int[] snapshot)
    {
        // A snapshot is read as follows: all but the last three entries are per-box prefab
        // indices, with a negative value meaning an empty box. The three entries starting at
        // lenght*lenght are box indices whose piece gets its first child shown.
        for (int j = 0; j < snapshot.Length; j++)
        {
            if (j < snapshot.Length - 3 && snapshot[j] >= 0)
                {
                    GameObject obj = Instantiate(ManagerGame.instance.arrayPrefabs[snapshot[j]],
                        ObjectManager.instance.arraybox[j].transform.position, Quaternion.identity);
                    obj.transform.SetParent(ObjectManager.instance.arraybox[j].transform);
                    obj.transform.localScale = new Vector3(1, 1, 1);
                    for (int c = 0; c < 3; c++)
                    {
                        if (j == snapshot[ObjectManager.instance.lenght * ObjectManager.instance.lenght + c])
                        {
                            obj.transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }

                // This copy runs for every index, the trailing three included, so arraycurent must
                // be at least as long as the snapshot.
                ObjectManager.instance.arraycurent[j] = snapshot[j];
        }

        ObjectManager.instance._checkClear = false;
        ObjectManager.instance._checkStart = true;
        // The input path restarts from the object tagged boxstart, which also becomes the current
        // box.
        ObjectManager.instance.boxstart = GameObject.FindGameObjectWithTag("boxstart").gameObject;
        ObjectManager.instance.boxcurrent = ObjectManager.instance.boxstart;
        // Pushing the restored snapshot makes it the new top, so a later undo steps back one more
        // state.
        ObjectManager.instance.stackarraycurrent.Push(snapshot);
    }

    public void Hint()
    {
        if (ManagerGame.instance.levelcurrent == 1 && PlayerPrefs.GetInt("starlv" + 1) == 0)
        {
            return;
        }
        if (ObjectManager.instance._chekWinmanager || ObjectManager.instance.bhint)
        {
            return;
        }

        // A hint costs 20 Money from PlayerPrefs. bhint blocks a second purchase while one is
        // active, and a short balance opens the shop instead.
        if (PlayerPrefs.GetInt("Money") >= 20)
        {
            ObjectManager.instance.bhint = true;
            PlayerPrefs.SetInt("Money", (PlayerPrefs.GetInt("Money") - 20));
            UIManager.instance._hint = true;
        }
        else
        {
            ManagerGame.instance.panelshop.SetActive(true);
        }
    }

    public void NextLevelGamePlay()
    {
        AdsWin();
        if (ManagerGame.instance.levelcurrent >= ManagerGame.instance.arrlv.Count)
        {
            ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Home);
            return;
        }
        ManagerGame.instance.levelcurrent++;
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Main);
    }

    public void ReplayGamePlay()
    {
        Time.timeScale = 1;
        AdsWin();
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Main);
    }

    public void HomeGamePlay()
    {
        Time.timeScale = 1;
        AdsWin();
        ScenesManager.Instance.GoToScene(ScenesManager.TypeScene.Home);
    }

    private void AdsWin()
    {
        // timeads is reset only when an ad is shown, so it keeps counting across scene changes
        // until it reaches the threshold. RequestAd then loads the next interstitial.
        if (ManagerGame.instance.timeads >= Const.timeShowAds)
        {
            Ads.Instance.ShowInterstitialAd();
            Ads.Instance.RequestAd();
            ManagerGame.instance.timeads = 0;
        }
    }
}
