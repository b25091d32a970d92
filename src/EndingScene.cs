/*
 * Plays an ending as a state machine driven by Update. The screen fades in, a coroutine voices
 * each line, then the sequence either waits for a left or right choice or fades out, and finally
 * loads nextRoom. The state field is shared between Update and the coroutine, and Update does
 * nothing in Text, leaving the coroutine to advance it. Start puts all localized lines on screen
 * at once and silences accessibility audio and music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndingScene : MonoBehaviour
{
    public EndingState myState;
    public DialogData myDialogData;

    [SerializeField] private string nextRoom;
    [SerializeField] private Text myText;
    [SerializeField] private Image myFadeImage;
    private int counterLine;
    public enum EndingState
    {
        FadeIn,
        Text,
        Decision,
        DecisionMade,
        FadeOut,
        Exit
    };
    void Start()
    {
        myText.text = "";
        for (int i = 0; i < myDialogData.lines.Length; i++)
        {
            myText.text += "\r\n" + LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, myDialogData.lines[i]);
        }

        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();
        AudioManager.instance.StopBGM();
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case EndingState.FadeIn:
                // Alpha falls by one per second, so a fade from fully opaque takes one second;
                // MoveTowards lands exactly on 0, which makes the equality test reliable.
                myFadeImage.color = new Color(myFadeImage.color.r, myFadeImage.color.g, myFadeImage.color.b, Mathf.MoveTowards(myFadeImage.color.a, 0f, Time.deltaTime));
                if (myFadeImage.color.a == 0f)
                {
                    // The state changes before the coroutine starts, so the next frame does not
                    // start a second reader.
                    myState = EndingState.Text;
                    StartCoroutine(ReadText());
                }
                break;

            case EndingState.Decision:
                // Rounding means only a push past half the axis counts: for example, -0.7 becomes
                // -1 and picks the left message, while -0.3 becomes 0 and is ignored.
                if (Mathf.RoundToInt(Input.GetAxisRaw("Horizontal")) < 0)
                {
                    myText.text = GameManager.instance.ReadingAccessibilityString(LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, myDialogData.decisionLeftMessage));
                    // Decision audio comes from the Dialogue folder with the dialogue code, while
                    // the text uses the main menu code; a missing clip just skips the sound.
                    AudioClip clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.decisionLeftMessage));
                    if (clip != null)
                    {
                        AudioManager.instance.PlayAccSound(clip);
                    }
                    
                    myState = EndingState.DecisionMade;
                }
                if (Mathf.RoundToInt(Input.GetAxisRaw("Horizontal")) > 0)
                {
                    myText.text = GameManager.instance.ReadingAccessibilityString(LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, myDialogData.decisionRightMessage));
                    AudioClip clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Dialogue/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.dialogue, myDialogData.decisionRightMessage));
                    if (clip != null)
                    {
                        AudioManager.instance.PlayAccSound(clip);
                    }
                    myState = EndingState.DecisionMade;
                }
                break;

            case EndingState.DecisionMade:
                // Waits for the choice's clip to finish before fading; if no clip is playing, it
                // moves on the next frame.
                if (!AudioManager.instance.accessibilityAudiosource.isPlaying) // check if playing audio or not
                {
                    myState = EndingState.FadeOut;
                }
                break;
            case EndingState.FadeOut:
                myFadeImage.color = new Color(myFadeImage.color.r, myFadeImage.color.g, myFadeImage.color.b, Mathf.MoveTowards(myFadeImage.color.a, 1f, Time.deltaTime));
                if (myFadeImage.color.a == 1f)
                {
                    ReturnToMain();
                }
                break;
            case EndingState.Text:
                break;
        }
    }

    IEnumerator ReadText()
	{
        // Each call voices one line, indexed by counterLine; a missing clip means no wait, so the
        // next line follows at once.
        AudioClip clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, myDialogData.lines[counterLine]));
        if (clip != null)
        {
            AudioManager.instance.PlayAccSound(clip);
            yield return new WaitForSeconds(clip.length);
        }

        counterLine = counterLine + 1;
        // After the last line, decision dialogs hand control to the left/right choice and all
        // others go straight to fading out.
        if(counterLine >= myDialogData.lines.Length)
		{
            if(myDialogData.myType == DialogData.DialogType.Decision)
			{
                myState = EndingState.Decision;
            }
            else
			{
                myState = EndingState.FadeOut;
            }
           
		}
		else
		{
            StartCoroutine(ReadText());
        }
    }

    public void ReturnToMain()
    {
        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();
        SceneManager.LoadScene(nextRoom);
    }
}
