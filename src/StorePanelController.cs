using UnityEngine;

/// <summary>
/// Opens and closes the store panel of the current game mode, and closes the stars store.
/// </summary>
public class StorePanelController : MonoBehaviour
{
    [Tooltip("One store panel per game mode, in mode order")]
    public GameObject[] storePanels;
    public GameObject starsStore;

    public void OpenTheNecessaryStore()
    {
        storePanels[GameModesController.Instanse.currentGameMode].SetActive(true);
    }

    public void CloseTheNecessaryStoreButton()
    {
        storePanels[GameModesController.Instanse.currentGameMode].SetActive(false);
    }

    public void CloseStarsStoreButton()
    {
        starsStore.SetActive(false);
    }
}
