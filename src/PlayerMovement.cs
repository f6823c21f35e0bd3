/*
 * Swings the head sideways in its local space between x = -0.1 and 0.1 at one unit a second, so
 * one leg of 0.2 takes about 0.2 s and a full swing about 0.4 s. bodyParts lists the segments that
 * PlayerBody makes follow the head, and touching the win object moves the head to the hidesnake
 * layer.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour
{
    public List<Transform> bodyParts = new List<Transform>();

    private float speed = 1f;

    Vector2 _dir = Vector2.left;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        MoveForward();
    }

    void MoveForward()
    {
        // Direction flips only after a bound is crossed, so the head can overshoot it by up to one
        // frame's movement.
        if (transform.localPosition.x >= 0.1f)
        {
            _dir = Vector2.left;
        }
        if (transform.localPosition.x <= -0.1f)
        {
            _dir = Vector2.right;
        }
        transform.Translate(_dir.normalized * speed * Time.deltaTime);
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "win")
        {
            gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "hidesnake";
        }
    }
}
