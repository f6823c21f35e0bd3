/*
 * Makes one body segment trail the one ahead of it: the first segment follows the head, and each
 * later one follows the segment before it in the head's PlayerMovement.bodyParts list. Start finds
 * the segment's place in that list, and Update moves it a fixed fraction of the way on each frame.
 * Triggers move the segment between the snake and hidesnake sorting layers.
 */
using UnityEngine;

public class PlayerBody : MonoBehaviour
{
    /// <summary>
    /// Index of this segment in bodyParts; stays 0 if the segment is not in the list.
    /// </summary>
    int myOrder;
    public Transform head;
    public bool typemove;
    private Vector3 movementVelocity;
    float overTime = 0.5f;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < head.GetComponent<PlayerMovement>().bodyParts.Count; i++)
        {
            if (gameObject == head.GetComponent<PlayerMovement>().bodyParts[i].gameObject)
            {
                myOrder = i;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With typemove the segment closes half the gap on each frame; otherwise the factor is
        // 1.5, which Vector3.Lerp clamps to 1, so the segment lands on its target on every frame.
        if (typemove)
        {
            if (myOrder == 0)
            {
                transform.position = Vector3.Lerp(transform.position, head.position, overTime);
                transform.LookAt(head.transform.position);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {

                transform.position = Vector3.Lerp(transform.position, head.GetComponent<PlayerMovement>().bodyParts[myOrder - 1].position, overTime);
                transform.LookAt(head.transform.position);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
        else
        {
            if (myOrder == 0)
            {
                transform.position = Vector3.Lerp(transform.position, head.position, 3 * overTime);
                transform.LookAt(head.transform.position);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {

                transform.position = Vector3.Lerp(transform.position, head.GetComponent<PlayerMovement>().bodyParts[myOrder - 1].position, 3 * overTime);
                transform.LookAt(head.transform.position);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "doorcave")
        {
            // Entering a cave door puts the segment on the snake layer unless UIManager has
            // already registered a win.
            if (!UIManager.instance._checkwin)
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "snake";
            }
        }
        if (col.gameObject.tag == "win")
        {
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "hidesnake";
        }
    }
}
