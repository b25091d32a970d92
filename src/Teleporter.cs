/*
 * For Quest teleporters, checks each frame whether questToCheck is complete and then loads
 * areaToLoad; Interaction and Entrance types do nothing here. For a cutscene it first destroys the
 * player, fade and battle objects.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Teleporter : MonoBehaviour
{
    [Header("General")]
    public string areaToLoad;
    public bool cutscene;
    public TeleportType myType = TeleportType.Quest;

    [Header("Quest")]
    public string questToCheck;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        switch(myType)
        {
            case TeleportType.Interaction: break;
            case TeleportType.Entrance: break;
            case TeleportType.Quest:
                {
                    if (QuestManager.instance.CheckIfComplete(questToCheck))
                    {
                        LoadNewArea();
                    }
                }
                break;
            default:
                break;
        }

        
    }

    private void LoadNewArea()
    {
        // The player is kept across loads by DontDestroyOnLoad, so it must be destroyed here for
        // the new scene to start without it.
        if(cutscene)
        {
            Destroy(PlayerController.instance.gameObject);
            Destroy(UIFade.instance.gameObject);
            Destroy(BattleManager.instance.gameObject);
        }

        SceneManager.LoadScene(areaToLoad);

    }

    public enum TeleportType
    {
        Interaction,
        Entrance,
        Quest,
    }
}
