/*
 * Turns left-button or touch input into world-space pointer events for GameEventManager: a press
 * sends down, a release sends up, and each frame the button stays held after a press seen here
 * sends enter. Nothing is read or sent while the simple dialogue is shown, touch is disabled or
 * the initial load animation runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RYUserTouch : MonoBehaviour
{
    /// <summary>
    /// Set only by a press that passed the gates, so a press made while input was gated sends no
    /// enter events while it is held.
    /// </summary>
    private bool held = false;
    void Start()
    {
        // Touches are reported as mouse input, so the mouse-button checks in Update also serve
        // touch.
        Input.simulateMouseWithTouches = true;
    }

    void pointerDown(Vector2 pos)
    {
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
        GameEventManager.Instance.onEventPointerDown(screenPos);
    }

    void pointerUp(Vector2 pos)
    {
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
        GameEventManager.Instance.onEventPointerUp(screenPos);
    }

    void pointerEnter(Vector2 pos)
    {
        Vector3 screenPos = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0));
        GameEventManager.Instance.onEventPointerEnter(screenPos);
    }


    void Update()
    {
        if (RYUserInterfaceManager.SharedInstance().mSimpleDialogue.gameObject.activeSelf)
        {
            return;
        }
        if(RYGamePlayer.SharedInstance ().m_disableTouch)
        {
            return;
        }

        if(RYGamePlayer.SharedInstance ().m_InitialLoadAnimation)
        {
            return;
        }

        // Down is tested before up and held, so a frame can send at most one event.
        if (Input.GetMouseButtonDown(0))
        {
            held = true;
            pointerDown(Input.mousePosition);
        }
        else if(Input.GetMouseButtonUp(0))
        {
            held = false;
            pointerUp(Input.mousePosition);
        }
        else if(Input.GetMouseButton(0) && held)
        {
            pointerEnter (Input.mousePosition);
        }
        else
        {

        }
    }
}
