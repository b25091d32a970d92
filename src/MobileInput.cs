using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Touch controls on Android: the joystick that walks the player, and the action button that
/// starts the dialog of the DialogActivator whose trigger the player stands in.
/// </summary>
public class MobileInput : MonoBehaviour
{
    public static MobileInput instance;

    public Joystick myJoystick;
    public Button myActionButton;
    public Text myActionButtonTxt;
    public bool mobileDialog;
    public DialogActivator myActivator;

    void Start()
    {
        instance = this;
        myJoystick.gameObject.SetActive(Application.platform == RuntimePlatform.Android);
        myActionButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Nothing is kept: myActivator's StartDialogue builds the lines and sets the quest itself.
    /// </summary>
    public void MobileVar(string[] lines, AudioClip[] audio, DialogData.DialogType type, bool newShouldActivateQuest, string newQuestToMark, bool newMarkComplete)
    {
    }

    /// <summary>
    /// The action button's listener: starts the dialog as A does on desktop, unless one is shown.
    /// </summary>
    public void ActionButton()
    {
        if (mobileDialog && !DialogManager.instance.dialogBox.activeInHierarchy)
        {
            myActivator.StartDialogue();
        }
    }
}
