using UnityEngine;

/// <summary>
/// Opens and closes the main menu's panels; panel 0 is the islands panel.
/// </summary>
public class MainMenuPanelController : MonoBehaviour
{
    public GameObject[] panels;
    private int openPanel;

    public void OpenTheNecessaryStore(int panelIndex)
    {
        openPanel = panelIndex;
        panels[panelIndex].SetActive(true);
    }

    public void CloseTheNecessaryStoreButton()
    {
        panels[openPanel].SetActive(false);
    }
}
