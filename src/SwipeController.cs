/*
 * Turns vertical swipes on a menu panel into store open or close calls, with the action chosen by
 * this GameObject's name. OnDrag marks the gesture horizontal if any drag frame moved more
 * sideways than vertically, and OnEndDrag then skips every store call for that gesture. The flag
 * is cleared at the end of each drag, so the next drag starts fresh. Swiping up on IslandsPanel
 * opens the store for modes 0 to 2, and for modes 3 to 7 only when that mode's "Level" key in
 * PlayerPrefs is 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwipeController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public MainMenuPanelController mainMenuPanelController;
    public GameObject islandPanel;
    /// <summary>
    /// Looked up by object name in Start, so a GameObject named StorePanelController must exist in
    /// the scene before any swipe uses it.
    /// </summary>
    StorePanelController storePanelController;

    /// <summary>
    /// Set as soon as one drag frame is more horizontal than vertical, and stays set until
    /// OnEndDrag.
    /// </summary>
    private bool isHorizontalSwipe = false;

    void Start()
    {
        storePanelController = GameObject.Find("StorePanelController").GetComponent<StorePanelController>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 swipeDirection = eventData.delta;

        // Ties count as vertical: a frame delta of (3, 3) does not mark the gesture horizontal.
        if (Mathf.Abs(swipeDirection.x) > Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.x > 0f || swipeDirection.x < 0f)
                isHorizontalSwipe = true;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Only the last frame's delta decides the direction, e.g. a final delta of (2, -9) is read
        // as a downward swipe.
        Vector2 swipeDirection = eventData.delta;
            
        // Equal magnitudes, including a zero delta, match neither branch and trigger nothing.
        if (Mathf.Abs(swipeDirection.x) < Mathf.Abs(swipeDirection.y))
        {
            if (swipeDirection.y > 0) // swipe up
            {
                switch (gameObject.name)
                {
                    case "StartPanel":
                        if (!isHorizontalSwipe)
                            mainMenuPanelController.OpenTheNecessaryStore(0);
                        break;
                    case "IslandsPanel":
                        if (!isHorizontalSwipe)
                        {
                            // For example, mode 5 opens the store only if PlayerPrefs "Level5" is
                            // 1, while mode 1 needs no key.
                            if (GameModesController.Instanse.currentGameMode >= 0 && GameModesController.Instanse.currentGameMode < 3)
                                storePanelController.OpenTheNecessaryStore();
                            if (GameModesController.Instanse.currentGameMode == 3 && PlayerPrefs.GetInt("Level" + 3) == 1)
                                storePanelController.OpenTheNecessaryStore();
                            if (GameModesController.Instanse.currentGameMode == 4 && PlayerPrefs.GetInt("Level" + 4) == 1)
                                storePanelController.OpenTheNecessaryStore();
                            if (GameModesController.Instanse.currentGameMode == 5 && PlayerPrefs.GetInt("Level" + 5) == 1)
                                storePanelController.OpenTheNecessaryStore();
                            if (GameModesController.Instanse.currentGameMode == 6 && PlayerPrefs.GetInt("Level" + 6) == 1)
                                storePanelController.OpenTheNecessaryStore();
                            if (GameModesController.Instanse.currentGameMode == 7 && PlayerPrefs.GetInt("Level" + 7) == 1)
                                storePanelController.OpenTheNecessaryStore();
                        }
                            
                        break;
                    default:

                        break;
                }
            }
            else // swipe down
            {
                // Swiping down does nothing on StartPanel, closes through the main menu controller
                // on IslandsPanel, and closes through the store controller on any other panel
                // name.
                switch (gameObject.name)
                {
                    case "StartPanel":
                        break;
                    case "IslandsPanel":
                        if (!isHorizontalSwipe)
                            mainMenuPanelController.CloseTheNecessaryStoreButton();
                        break;
                    default:
                        if (!isHorizontalSwipe)
                            storePanelController.CloseTheNecessaryStoreButton();
                        break;
                }
            }
        }
        // Reset outside the vertical check, so even a horizontal or tied gesture leaves the next
        // drag unmarked.
        isHorizontalSwipe = false;
    }
}
