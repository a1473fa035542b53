/*
 * Handles swipes on the store panel: a downward final drag delta closes the stars store through
 * the assigned StorePanelController, and an upward one only logs a message.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeStore : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public StorePanelController storePanelController;

    private bool isHorizontalSwipe = false;

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 swipeDirection = eventData.delta;

        if (Mathf.Abs(swipeDirection.x) > Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.x > 0f || swipeDirection.x < 0f)
                isHorizontalSwipe = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 swipeDirection = eventData.delta;

        // Only the last frame's delta counts; when |y| equals |x|, nothing happens.
        if (Mathf.Abs(swipeDirection.x) < Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.y > 0) // swipe up
            {
                print("Up");
            }
            else // swipe down
            {
                print("Down");
                // storePanelController is assigned in the Inspector and must be set, or a downward
                // swipe fails here.
                storePanelController.CloseStarsStoreButton();
            }
        }
        isHorizontalSwipe = false;
    }
}
