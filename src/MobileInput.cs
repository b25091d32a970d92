using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touch controls on Android: the joystick that walks the player, and the action button that
/// starts the dialog DialogActivator hands over through MobileVar.
/// </summary>
public class MobileInput : MonoBehaviour
{
    public static MobileInput instance;

    public Joystick myJoystick;
    public Button myActionButton;
    public Text myActionButtonTxt;
    public bool mobileDialog;

    private string[] myLines;
    private AudioClip[] myAudio;
    private DialogData.DialogType myType;
    private bool shouldActivateQuest;
    private string questToMark;
    private bool markComplete;

    void Start()
    {
        instance = this;
        myJoystick.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
        myActionButton.gameObject.SetActive(false);
    }

    public void MobileVar(string[] lines, AudioClip[] audio, DialogData.DialogType type, bool newShouldActivateQuest, string newQuestToMark, bool newMarkComplete)
    {
        myLines = lines;
        myAudio = audio;
        myType = type;
        shouldActivateQuest = newShouldActivateQuest;
        questToMark = newQuestToMark;
        markComplete = newMarkComplete;
    }

    /// <summary>
    /// The action button's listener: starts the dialog as A does on desktop, unless one is shown.
    /// </summary>
    public void ActionButton()
    {
        if (mobileDialog && !DialogManager.instance.dialogBox.activeInHierarchy)
        {
            DialogManager.instance.ShowDialogue(myType, myLines, myAudio);
            if (shouldActivateQuest)
            {
                DialogManager.instance.ShouldActivateQuestAtEnd(questToMark, markComplete);
            }
        }
    }
}
