/*
 * Button handlers: one opens the store link from GetJson's update data, the other quits the app.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
public class UpdateGame : MonoBehaviour
{
    public void BtnUpdateGame()
    {
        Application.OpenURL(GetJson.Instance.jsonItem.updateStatus.url_store);
    }
    public void BtnOutGame()
    {
        Application.Quit();
    }
}
