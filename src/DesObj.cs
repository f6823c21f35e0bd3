/*
 * Destroys its own GameObject half a second after Start, using a delayed Invoke by method name.
 */
using UnityEngine;

public class DesObj : MonoBehaviour
{
    void Start()
    {
        Invoke("DesTroyObj", 0.5f);
    }

    void Update()
    {
        
    }
    private void DesTroyObj()
    {
        Destroy(gameObject);
    }
}
