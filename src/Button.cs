/*
 * A UI element grows by 0.1 in x and y while the pointer is over it. It returns to its starting
 * scale on pointer exit or whenever the left mouse button is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Button : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float x, y;
    // Start is called before the first frame update
    void Start()
    {       
        x = transform.localScale.x;
        y = transform.localScale.y;
    }

    public void PointerEnter()
    {
        // Growth is added to the stored base scale and not the current scale, so repeated enters
        // do not keep growing it.
        transform.localScale = new Vector3(x + 0.1f, y + 0.1f, 1);
    }
    public void PointerExit()
    {
        transform.localScale = new Vector3(x, y, 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        PointerExit();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        PointerEnter();
    }

    // Update is called once per frame
    void Update()
    {
        // This resets on any left-button release, even while the pointer is still over the
        // element.
        if (Input.GetMouseButtonUp(0))
        {
            PointerExit();
        }
    }    
}
