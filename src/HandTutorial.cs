using UnityEngine;

public class HandTutorial : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // Wraps back to the top on reaching -0.6, so the hand keeps sliding down at 1.5 units per
        // second.
        if (transform.localPosition.y <= -0.6f)
        {
            transform.localPosition = new Vector3(0, 0.6f, 0);
        }
        transform.Translate(Vector2.down * 1.5f * Time.deltaTime);
    }
}
