/*
 * Binds debug hotkeys that run checks and cheats against the game's singleton managers, polled
 * once per frame in Update. C probes every audio file listed for the group chosen in audioToCheck
 * and logs each one Resources cannot load. L, P and Q grant experience, one of every reference
 * item and every quest completion. O saves through GameManager and Delete clears all PlayerPrefs.
 * The handlers read LocalizationManager.instance, GameManager.instance and QuestManager.instance,
 * so those must be assigned before a key is pressed, and keys pressed in the same frame all run in
 * the order written.
 */
using UnityEngine;


public class DebugManager : MonoBehaviour
{
    /// <summary>
    /// Selects the one localization group that the C key checks; a value with no case below logs
    /// only the start and end messages.
    /// </summary>
    public LocalizationFilesCode audioToCheck;

    void Update()
    {
        // Input.GetKeyDown is true only on the frame the key goes down, so holding a key runs its
        // action once, not every frame.
        if (Input.GetKeyDown(KeyCode.C)) 
        {
            Debug.Log("Is Checking...");
            
            switch (audioToCheck)
            {
                // Main Menu
                case LocalizationFilesCode.mainMenu:
                    // The loop bound is the number of entries in that group's array, so one probe
                    // runs per entry.
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.mainMenu].GetLocalizedString().Length; i++)
                    {
                        // Resources.Load returns null when no AudioClip exists at that path, so a
                        // null here means a missing or misnamed file. The path joins the
                        // localization base path, the group's folder and the localized name at
                        // index i, for example path plus "MainMenu/" plus the name of entry 0.
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, i)) == null)
                        {
                            // Rebuilds the same path so the log shows exactly what was looked up.
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, i));
                        }
                    }
                    break;

                // Battle
                case LocalizationFilesCode.battle:
                    // Each case repeats the main menu probe with its own enum value and folder
                    // name; both must name the same group, or entries are looked up in the wrong
                    // folder.
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.battle].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Battle/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.battle, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Battle/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.battle, i));
                        }
                    }
                    break;

                // Dialogues
                case LocalizationFilesCode.dialogue:
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.dialogue].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, i));
                        }
                    }
                    break;

                // Maps
                case LocalizationFilesCode.maps:
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.maps].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Maps/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.maps, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Maps/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.maps, i));
                        }
                    }
                    break;

                // Hotspots
                case LocalizationFilesCode.hotspots:
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.hotspots].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Hotspots/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.hotspots, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Hotspots/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.hotspots, i));
                        }
                    }
                    break;

                // Instructions
                case LocalizationFilesCode.instructions:
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.instructions].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Instructions/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, i));
                        }
                    }
                    break;

                // Inventory
                case LocalizationFilesCode.inventory:
                    for (int i = 0; i < LocalizationManager.instance.audioData[(int)LocalizationFilesCode.inventory].GetLocalizedString().Length; i++)
                    {
                        if (Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, i)) == null)
                        {
                            Debug.LogError("Can't find: " + LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, i));
                        }
                    }
                    break;
            }

            Debug.Log("Check Done!");
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            // Gives 40000 experience through AddExp to the first character in playerStats only.
            GameManager.instance.playerStats[0].AddExp(40000);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Calls AddItem once per reference item, so each press adds one more of every item to
            // its stack, and each call also refreshes the matching menu buttons when GameMenu
            // exists.
            for (int i = 0; i < GameManager.instance.referenceItems.Length; i++)
            {
                GameManager.instance.AddItem(GameManager.instance.referenceItems[i].myItemData.itemID);
            }

            Debug.Log("All Items Obtained");
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            // The bound comes from questMarkerNames while the writes go to questMarkerComplete, so
            // that array must be at least as long.
            for (int i = 0; i < QuestManager.instance.questMarkerNames.Length; i++)
            {
                QuestManager.instance.questMarkerComplete[i] = true;
            }

            // Runs after every flag is set so quest objects in the current scene update to the
            // completed state.
            QuestManager.instance.UpdateLocalQuestObjects();

            Debug.Log("All Quest Completed");
        }

        if (Input.GetKeyDown(KeyCode.O))
        {
            GameManager.instance.SaveData();
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // DeleteAll removes every PlayerPrefs key, not only the save keys, so a later LoadData
            // reads defaults.
            PlayerPrefs.DeleteAll();

            Debug.Log("Save file deleted");
        }
    }
}
