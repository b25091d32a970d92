using UnityEngine;

/// <summary>
/// Lets the player start a dialog from a DialogData asset while standing in this object's trigger;
/// on Android the start comes from the MobileInput action button instead of the "A" button.
/// </summary>
public class DialogActivator : MonoBehaviour
{
    [SerializeField]
    private DialogData myDialogData;

    private string[] newLines;
    private AudioClip[] newAudio;

    private bool canActivate;
    /// <summary>
    /// Stays true only while StartDialogue runs and is reset at its end, so it does not outlast one
    /// call.
    /// </summary>
    private bool dialogStarted; //per evitare di avere spam di dialoghi

    private void Update()
    {
        // Su mobile ho fatto nello script MobileInput un bottone a parte che avvia lo startdialogue
        if (Application.platform != RuntimePlatform.Android)
        {
            // The dialog box check stops a second dialog from opening over the one shown, and the
            // menu check stops input while the accessibility menu is open.
            if (Input.GetButtonDown("A") && canActivate && !DialogManager.instance.dialogBox.activeInHierarchy && !GameManager.instance.isAccMenuOpen && !dialogStarted)
            {
                StartDialogue();
            }
        }
    }

    /// <summary>
    /// Collisione con Player attiva la possibilita' di iniziare il dialogo e su mobile fa apparire il bottone apposito
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canActivate = true;
            if (Application.platform == RuntimePlatform.Android)
            {
                MobileInput.instance.mobileDialog = true;
                if(myDialogData.myType == DialogData.DialogType.Person)
                {
                    MobileInput.instance.myActionButtonTxt.text = "Talk";
                }
                else
                {
                    MobileInput.instance.myActionButtonTxt.text = "Read";
                }
                // The action button starts this activator's StartDialogue, which builds the lines
                // and clips itself; MobileInput keeps none of what MobileVar hands it.
                MobileInput.instance.myActivator = this;
                MobileInput.instance.MobileVar(newLines, newAudio, myDialogData.myType, myDialogData.shouldActivateQuest, myDialogData.questToMark, myDialogData.markComplete);
                MobileInput.instance.myActionButton.gameObject.SetActive(true);

            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canActivate = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                MobileInput.instance.mobileDialog = false;
                MobileInput.instance.myActionButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Order matters: ShowDialogue resets the line index, and the decision and quest values must be
    /// stored before the player can reach the end of the lines. Items are granted at once, not when
    /// the dialog closes.
    /// </summary>
    public void StartDialogue()
    {
        dialogStarted = true;


        AudioManager.instance.PlaySFX(myDialogData.myInteractionSound);
        string[] tempLines = new string[myDialogData.lines.Length];
        newAudio = new AudioClip[myDialogData.lines.Length];
        //prima creo una variabile temporanea di tipo string[] e la popolo
        //con le stringhe del dialogo dal LocalizationManager
        for(int i = 0; i < myDialogData.lines.Length; i++)
        {
            tempLines[i] = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.dialogue, myDialogData.lines[i]);
            // A missing clip gives null, which PlayDialogLine skips, so a line without voice-over
            // is still shown.
            newAudio[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.lines[i]));
            Debug.Log("Loaded: " + LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.lines[i]));
        }
        //qui vedo se l'accessibilita' della lettura e' attiva o meno
        //e do la variabile temporanea al DialogManager per mostrare il testo
        DialogManager.instance.ShowDialogue(myDialogData.myType, GameManager.instance.ReadingAccessibilityStrings(tempLines), newAudio);
        //in base alle varie opzioni/variabili pre settate aggiungo le quest o eseguo azioni...
        if (myDialogData.shouldActivateQuest)
        {
            // Stored only, the quest is marked when NextLine runs past the last line.
            DialogManager.instance.ShouldActivateQuestAtEnd(myDialogData.questToMark, myDialogData.markComplete);
        }
        if (myDialogData.myType == DialogData.DialogType.Decision)
        {
            // Order is message, left, right; DialogManager reads these by index 0, 1 and 2.
            AudioClip decisionMessage = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.decisionMessage));
            AudioClip decisionLeftMessage = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.decisionLeftMessage));
            AudioClip decisionRightMessage = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.decisionRightMessage));
            DialogManager.instance.DecisionVariables(myDialogData.correctDecision, 
                myDialogData.decisionQuest, 
                LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.dialogue, myDialogData.decisionMessage),
                LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.dialogue, myDialogData.decisionLeftMessage),
                LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.dialogue, myDialogData.decisionRightMessage),
                decisionMessage,
                decisionLeftMessage,
                decisionRightMessage);
        }
        if (myDialogData.giveItem)
        {
            // With numberOfItem 3 AddItem runs three times; zero or a negative count grants
            // nothing.
            for (int i = 0; i < myDialogData.numberOfItem; i++)
            {
                GameManager.instance.AddItem(myDialogData.myItem.myItemData.itemID);
            }
        }
        dialogStarted = false;
    }
}
