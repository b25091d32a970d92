using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one dialog at a time, steps through its lines with "A" or by itself when voice-over ends,
/// and for Decision dialogs waits for a left or right choice.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public static DialogManager instance;

    public Text dialogText, nameText;
    public GameObject dialogBox, nameBox;

    private DialogData.DialogType myType;
    private string[] dialogLines;
    private AudioClip[] dialogAudio;
    private bool audioPlayed;
    private int currentLine;

    /// <summary>
    /// The release that follows the press which opened the box must not also skip the first line.
    /// </summary>
    private bool justStarted; //serve per non farla passare istantaneamente alla frase successiva

    //quest
    private string questToMark;
    private bool markQuestComplete;
    private bool shouldMarkQuest;

    //decisions
    //qua in privato solo i parametri utili per la decisione
    private DecisionState myState;
    private string decisionQuest, decisionMessage, decisionLeftMessage, decisionRightMessage;
    private AudioClip[] decisionsAudio;
    private DialogData.Decision decision;

    private void Start()
    {
        // Assigned in Start, so a DialogActivator that calls in before this Start runs finds no
        // instance.
        instance = this;
        if (GameManager.instance.readingAccessibility == true)
        {   //se la particolarita' dislessica e' attiva (su menu), allora il font di questo menu sara' immmesso nel dialogo
            dialogText.font = GameManager.instance.dyslexicFont;
            nameText.font = GameManager.instance.dyslexicFont;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(dialogBox.activeInHierarchy)
        {
            if(myType != DialogData.DialogType.Decision)
            {
                // Using the release also keeps the press that opened the dialog, which happens on
                // GetButtonDown, from being read here a second time.
                if (Input.GetButtonUp("A"))//devo mettere tutto su GetButtonUp cosi' da fargli registrare tutta la pressione sul tasto
                {
                    if (!justStarted)
                    {
                        NextLine();
                    }
                    else
                    {
                        justStarted = false;
                    }
                    PlayDialogLine();
                }
            }
            else //se DialogType e' in decision
            {
                if (myState == DecisionState.Reading)//se e' in lettura
                {
                    if (Input.GetButtonUp("A"))//se premo A
                    {
                        if (!justStarted)
                        {
                            //passa alla riga successiva o inizia a scegliere
                            MakeDecision();
                        }
                        else
                        {
                            justStarted = false;
                        }
                        PlayDialogLine();
                    }
                }
                else if(myState == DecisionState.Choosing) //se e' in choosing
                {
                    // Rounding makes a small stick tilt count as no choice; a tilt becomes -1 or
                    // 1.
                    if (Mathf.RoundToInt(Input.GetAxisRaw("Horizontal")) < 0) //catturo l'input sniistra
                    {
                        // Converted again on every choice, since the stored text is overwritten
                        // with the result.
                        decisionLeftMessage = GameManager.instance.ReadingAccessibilityString(decisionLeftMessage);
                        dialogText.text = decisionLeftMessage;
                        audioPlayed = true;
                        AudioManager.instance.PlayAccSound(decisionsAudio[1]);
                        if(decision == DialogData.Decision.Left) //se la scelta corretta e' a sinistra
                        {
                            QuestManager.instance.MarkQuestComplete(decisionQuest);
                        }
                        else //se no, mando un debug di errore
                        {
                            Debug.LogWarning("Scelta sbagliata!");
                        }
                        // Switching to Sign ends choosing; the next "A" release or the end of the
                        // audio calls NextLine, which is past the last line and so closes the box
                        // and runs any pending quest mark.
                        myType = DialogData.DialogType.Sign;//passo al prossimo tipo di Dialog, DialogType.Sign
                        
                    }
                    else if (Mathf.RoundToInt(Input.GetAxisRaw("Horizontal")) > 0) //input destra
                    {
                        decisionRightMessage = GameManager.instance.ReadingAccessibilityString(decisionRightMessage);
                        dialogText.text = decisionRightMessage;
                        audioPlayed = true;
                        AudioManager.instance.PlayAccSound(decisionsAudio[2]);
                        if(decision == DialogData.Decision.Right)
                        {
                            QuestManager.instance.MarkQuestComplete(decisionQuest);
                        }
                        else
                        {
                            Debug.LogWarning("Scelta sbagliata!");
                        }
                        myType = DialogData.DialogType.Sign;
                        
                    }
                }
                
            }
            // Auto-advance when voice-over ends only happens with reading accessibility off; with
            // it on, the player must press "A".
            if (audioPlayed)
            {
                if(!AudioManager.instance.accessibilityAudiosource.isPlaying)
                {
                    if(GameManager.instance.readingAccessibility == false)
                    {
                        if(myType == DialogData.DialogType.Decision)
                        {
                        	//finito l'audio passa alla riga successiva o al messaggio della scelta
                            audioPlayed = false;
                            MakeDecision();
                            PlayDialogLine();
                        }//senno' mostra la prossima riga
                        else
                        {
                            audioPlayed = false;
                            NextLine();
                            PlayDialogLine();
                        }
                    }
                }
            }
            
        }
    }
    /// <summary>
    /// newLines must hold at least one entry, since the first is read straight away.
    /// </summary>
    public void ShowDialogue(DialogData.DialogType myDialogType, string[] newLines, AudioClip[] newAudio)
    {
        myType = myDialogType;
        dialogLines = newLines;
        dialogAudio = newAudio;
        currentLine = 0;

        // Runs before the text is set, so a leading "n-" entry becomes the name and the next entry
        // is shown. If "n-" is the only entry, that index is past the end.
        checkIfName();

        dialogText.text = dialogLines[currentLine];
        dialogBox.SetActive(true);

        justStarted = true;

        if (myType == DialogData.DialogType.Person)
        {
            nameBox.SetActive(true);
        }
        else
        {
            nameBox.SetActive(false);
        }
        GameManager.instance.isDialogActive = true;
    }

    /// <summary>
    /// serve per capire se la persona attuale che sta parlando ha un nome oppure no
    /// </summary>
    public void checkIfName()
    {
        // Either case, since reading accessibility turns the lines to upper case.
        if (dialogLines[currentLine].StartsWith("n-", System.StringComparison.OrdinalIgnoreCase))
        {
            // Only the "n-" prefix is removed; the rest of the name stays as written.
            nameText.text = dialogLines[currentLine].Substring(2);
            currentLine++;

        }
    }

    public void NextLine()
    {
        currentLine++;
        // Going past the last line closes the box and is the only place where the stored quest is
        // marked.
        if (currentLine >= dialogLines.Length)//se la prossima linea e' >= la linea totale del dialogo
        {
            dialogBox.SetActive(false);
            GameManager.instance.isDialogActive = false;
            AudioManager.instance.accessibilityAudiosource.Stop();//blocco il parlato, se sta parlando
            if(shouldMarkQuest)
            {
                shouldMarkQuest = false;
                if(markQuestComplete)
                {
                    QuestManager.instance.MarkQuestComplete(questToMark);
                }
                else
                {
                    QuestManager.instance.MarkQuestIncomplete(questToMark);
                }
            }
        }
        else//se invece la prossima riga e' minore, quindi esistente
        {
            // A name entry takes up one index, so a name as the final entry reads past the end.
            checkIfName();
            dialogText.text = dialogLines[currentLine];
        }
    }

    /// <summary>
    /// serve per il tipo di dialogo Decision
    /// </summary>
    public void MakeDecision()
    {
        // Shares the same index as NextLine, but when the lines run out it asks the decision
        // question instead of closing.
        currentLine++;//nello stesso modo del NextLine
        if (currentLine >= dialogLines.Length)
        {
            myState = DecisionState.Choosing;//send it in choose mode
            Debug.Log("Fai la tua scelta!");
            decisionMessage = GameManager.instance.ReadingAccessibilityString(decisionMessage);
            dialogText.text = decisionMessage;
            AudioManager.instance.PlayAccSound(decisionsAudio[0]);//leggi il messaggio del dialogo
        }
        else
        {
            checkIfName();
            dialogText.text = dialogLines[currentLine];
        }
    }

    public void PlayDialogLine()
    {
        // The index check matters because MakeDecision can move it past the last line while the
        // decision is still open. A line with no clip of its own leaves no pending auto-advance
        // from the line before, even when "A" moved on while that one was still speaking.
        audioPlayed = false;
        if (currentLine < dialogLines.Length && dialogAudio[currentLine] != null)
        {
            AudioManager.instance.PlayAccSound(dialogAudio[currentLine]);
            audioPlayed = true;
        }
    }

    /// <summary>
    /// memorizza la quest da segnare come completata o incompleta alla fine del dialogo
    /// </summary>
    public void ShouldActivateQuestAtEnd(string questName, bool markComplete)
    {
        questToMark = questName;
        markQuestComplete = markComplete;
        // Cleared only when the dialog ends, so a setting left over from one dialog carries on to
        // the next.
        shouldMarkQuest = true;
    }

    /// <summary>
    /// Prende in input tutte le variabili riferite alle decisioni, soprattutto le stringhe, tradotte, tramite le linee di codice riportate dentro DialogActivator.cs
    /// </summary>
    /// <param name="newCorrectDecision"></param>
    /// <param name="newDecisionQuest"></param>
    /// <param name="newDecisionMessage"></param>
    /// <param name="newLeftMessage"></param>
    /// <param name="newRightMessage"></param>
    public void DecisionVariables(DialogData.Decision newCorrectDecision, string newDecisionQuest, string newDecisionMessage, string newLeftMessage, string newRightMessage,
        AudioClip newDecisionMessageAudio, AudioClip newLeftAudio, AudioClip newRightAudio)
    {
        myState = DecisionState.Reading;
        decision = newCorrectDecision;
        decisionQuest = newDecisionQuest;
        decisionMessage = newDecisionMessage;
        decisionLeftMessage = newLeftMessage;
        decisionRightMessage = newRightMessage;
        // Indexes 0, 1 and 2 are read by MakeDecision and by the left and right choices.
        decisionsAudio = new AudioClip[3] { newDecisionMessageAudio, newLeftAudio, newRightAudio };
    }

    //decision states
    private enum DecisionState
    {
        Reading,
        Choosing
    }
}
