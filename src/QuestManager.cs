/*
 * Keeps quest completion as flags matched to quest names by index. GetQuestNumber turns a name
 * into that index for every lookup and change. Each change and each load calls CheckCompletion on
 * every QuestObjectActivator found. Flags persist in PlayerPrefs under "QuestMarker_" plus the
 * quest name.
 */
using UnityEngine;

/// <summary>
/// Lives on the GameManager prefab. questMarkerComplete runs parallel to questMarkerNames, and every
/// mark refreshes the quest objects of the scene.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public static QuestManager instance;

    public string[] questMarkerNames;
    public bool[] questMarkerComplete;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the quest's index, or -1 with an error when no quest has that name.
    /// </summary>
    public int GetQuestNumber(string questToFind)
    {
        for (int i = 0; i < questMarkerNames.Length; i++)
        {
            if (questMarkerNames[i] == questToFind)
            {
                return i;
            }
        }

        Debug.LogError("Quest " + questToFind + " does not exist!");
        return -1;
    }

    public bool CheckIfComplete(string questToCheck)
    {
        int questNumber = GetQuestNumber(questToCheck);

        // An unknown name counts as not complete, after GetQuestNumber has logged its error.
        return questNumber != -1 && questMarkerComplete[questNumber];
    }

    public void MarkQuestComplete(string questToMark)
    {
        SetQuest(questToMark, true);
    }

    public void MarkQuestIncomplete(string questToMark)
    {
        SetQuest(questToMark, false);
    }

    private void SetQuest(string questToMark, bool complete)
    {
        int questNumber = GetQuestNumber(questToMark);

        // An unknown name changes nothing and triggers no refresh.
        if (questNumber != -1)
        {
            questMarkerComplete[questNumber] = complete;
            UpdateLocalQuestObjects();
        }
    }

    public void UpdateLocalQuestObjects()
    {
        foreach (QuestObjectActivator questObject in FindObjectsOfType<QuestObjectActivator>())
        {
            questObject.CheckCompletion();
        }
    }

    public void SaveQuestData()
    {
        for (int i = 0; i < questMarkerNames.Length; i++)
        {
            PlayerPrefs.SetInt("QuestMarker_" + questMarkerNames[i], questMarkerComplete[i] ? 1 : 0);
        }
    }

    public void LoadQuestData()
    {
        for (int i = 0; i < questMarkerNames.Length; i++)
        {
            // A quest with no saved key reads as 0 and loads as not complete, so renaming a quest
            // also loses its saved flag.
            questMarkerComplete[i] = PlayerPrefs.GetInt("QuestMarker_" + questMarkerNames[i]) == 1;
        }

        UpdateLocalQuestObjects();
    }
}
