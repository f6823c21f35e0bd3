using UnityEngine;

public class Box : MonoBehaviour
{
    public int numberID; 
    public int AroundType;
    public bool[] arrroad = new bool[4];
    public bool[] arrroadcurrent = new bool[4];
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < 4; i++)
        {
            arrroadcurrent[i] = arrroad[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Any press anywhere resets every tile's working routes to its authored ones.
        if (Input.GetMouseButtonDown(0))
        {
            for (int i = 0; i < 4; i++)
            {
                arrroadcurrent[i] = arrroad[i];
            }
        }
    }
}
