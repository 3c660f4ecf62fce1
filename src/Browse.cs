/*
 * Turns a horizontal press-and-release drag on this widget into page navigation on
 * aboutManageNGUI.instance.
 */
using UnityEngine;

public class Browse : MonoBehaviour
{
    private float downx;
    // Use this for initialization

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnPress(bool isPress)
    {
        if (isPress)
        {
            downx = Input.mousePosition.x;
        }
        else
        {
            float upx = Input.mousePosition.x;
            // Moves of 10 pixels or less do nothing. A rightward drag goes to the previous page
            // and a leftward drag to the next.
            if (upx - downx > 10)
            {
                aboutManageNGUI.instance.previous();
            }
            else if (downx - upx > 10)
            {
                aboutManageNGUI.instance.next();
            }
        }
    }
}
