using UnityEngine;

public class PannelMenu : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// Re-enabled on every activation, so a panel whose animator OffAnim switched off animates
    /// again.
    /// </summary>
    void OnEnable()
    {
        anim.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OffAnim()
    {
        anim.enabled = false;
    }
}
