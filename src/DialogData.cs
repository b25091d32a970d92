/*
 * Stores one dialogue as an asset; DialogActivator resolves its integer keys to localized text and
 * clips, then passes on the quest, decision and item settings.
 */
using UnityEngine;

[CreateAssetMenu]
public class DialogData : ScriptableObject
{
    [Header("Dialog Variables")]
    public DialogType myType;
    public int[] lines;

    [Header("Quest Variables")]
    public bool shouldActivateQuest;
    public string questToMark;
    public bool markComplete;

    [Header("Decision Variables")]
    public string decisionQuest;
    public int decisionMessage, decisionLeftMessage, decisionRightMessage;
    public Decision correctDecision;

    [Header("Item Variables")]
    public bool giveItem;
    public Item myItem;
    /// <summary>
    /// AddItem runs this many times when giveItem is set.
    /// </summary>
    public int numberOfItem = 1;

    [Header("Audio")]
    public AudioClip myInteractionSound;


    public enum DialogType
    {
        Person,
        Sign,
        Decision
    }

    public enum Decision
    {
        Left,
        Right
    }
}
