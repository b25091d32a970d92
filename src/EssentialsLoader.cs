/*
 * On Awake, instantiates each manager and the UI whose singleton is still missing, so any scene
 * can start the game. A newly made player is moved to a HotspotManager's position if one exists.
 */
using UnityEngine;

public class EssentialsLoader : MonoBehaviour
{
    public GameObject UIScreen;
    public GameObject player;
    public GameObject gameManager;
    public GameObject battleManager;
    public GameObject audioManager;
    public GameObject localizationManager;

    void Awake()
    {
        if (GameManager.instance == null)
        {
            Instantiate(gameManager);
        }

        if (UIFade.instance == null)
        {
            // instance is set here because UIFade assigns it only in its own Start, which has not
            // run yet.
            UIFade.instance = Instantiate(UIScreen).GetComponent<UIFade>();
        }

        if (PlayerController.instance == null)
        {
            PlayerController clone = Instantiate(player).GetComponent<PlayerController>();
            PlayerController.instance = clone;

            HotspotManager spawnPoint = FindObjectOfType<HotspotManager>();

            if (clone != null && spawnPoint != null)
            {
                clone.transform.position = spawnPoint.transform.position;
            }
        }

        if (AudioManager.instance == null)
        {
            Instantiate(audioManager);
        }

        if (BattleManager.instance == null)
        {
            Instantiate(battleManager);
        }

        if (LocalizationManager.instance == null)
        {
            Instantiate(localizationManager);
        }

    }
}
