/*
 * On the frame the left mouse button goes down, casts a ray from my_camera through the pointer and
 * sends OnBoxClick to the object hit if it is tagged EventButton.
 */
using UnityEngine;

public class clickRaycaster : MonoBehaviour
{
    /// <summary>
    /// Fraction of the screen, measured from the top, in which clicks are accepted; 1 accepts the
    /// whole screen.
    /// </summary>
    float topsizePercent = 1.0f;

    public Camera my_camera;

    Vector2 mousePosition;
    float actualYposition;

    bool mouseTouchActive;
    bool oldMouseTouch;
    float screenYResolution;

    RaycastHit hit;

    bool hasRayHit;

    // Use this for initialization
    void Start()
    {
        screenYResolution = Screen.height;

    }

    // Update is called once per frame
    void Update()
    {
        // actualYposition flips the pointer's y so that 0 is the top edge: with a screen height of
        // 1000, y 250 gives 0.75.
        mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        //Serve fingers
        actualYposition = 1.0f - (mousePosition.y / screenYResolution);

        if (Input.GetMouseButtonDown(0))
        {
            mouseTouchActive = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            mouseTouchActive = false;
        }

        // Comparing with last frame's state fires once per press, not on every frame the button is
        // held.
        if (oldMouseTouch == false && mouseTouchActive == true && actualYposition <= topsizePercent)
        {
            doClick();
        }
        oldMouseTouch = mouseTouchActive;
    }

    void doClick()
    {

        Ray ray = my_camera.ScreenPointToRay(Input.mousePosition);

        hasRayHit = Physics.Raycast(ray, out hit);

        if (hasRayHit)
        {
            Transform t = hit.transform;

            if (t != null)
            {
                if (hit.collider.gameObject.tag == "EventButton")
                {

                    hit.collider.gameObject.SendMessage("OnBoxClick");

                }
            }
        }
    }
}
