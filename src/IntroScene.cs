/*
 * Shows and voices an opening text, then moves to the first scene. Start localizes every intro
 * entry, applies the reading-accessibility capitals and font, builds the on-screen text and loads
 * one clip per entry. Update fades the screen in, starts the voiced sequence once, and fades out
 * to load firstRoom when the player presses A or, with audio accessibility on, when the narration
 * has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Xml.Serialization;

public class IntroScene : MonoBehaviour
{
    [SerializeField]
    private string firstRoom;

    [SerializeField] private Text myIntroText;
    public int[] myIntroID;
    public string[] myIntroString;
    public AudioClip[] myIntroClip;
    [SerializeField] private Image myFadeImage;
    private bool fadeIn = false;
    private bool introPlayed;
    private bool canFadeOut;
    public SettingsManager mySettings;

    void Start()
    {
        mySettings = FindObjectOfType<SettingsManager>();

        myIntroString = new string[myIntroID.Length];

        for (int i = 0; i < myIntroID.Length; i++)
        {
            myIntroString[i] = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, myIntroID[i]);            
        }

        if(mySettings.readingAccessibility)
		{
            for (int i = 0; i < myIntroString.Length; i++)
            {
                myIntroString[i] = myIntroString[i].ToUpper();
            }
            myIntroText.font = mySettings.dyslexicFont;
        }

        if(mySettings.audioAccessibility)
		{
            // Entries 3 and 4 are alternatives: 3 is used with audio accessibility and 4 without,
            // so myIntroID needs at least seven entries; IntroCo makes the same choice for audio.
            myIntroText.text = myIntroString[0] + "\r\n" + myIntroString[1] + "\r\n" + myIntroString[2] + "\r\n" + myIntroString[3] + "\r\n" + myIntroString[5] + "\r\n" + myIntroString[6];
        }
		else
		{
            myIntroText.text = myIntroString[0] + "\r\n" + myIntroString[1] + "\r\n" + myIntroString[2] + "\r\n" + myIntroString[4] + "\r\n" + myIntroString[5] + "\r\n" + myIntroString[6];
        }

        myIntroClip = new AudioClip[myIntroID.Length];

        for (int i = 0; i < myIntroID.Length; i++)
        {
            myIntroClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, myIntroID[i]));
        }

        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();

    }


    void Update()
    {
        // fadeIn is set by IntroCo's first line, which runs during StartCoroutine, so the
        // coroutine is started only on the frame the alpha first reaches 0.
        if(!fadeIn)
        {
            myFadeImage.color = new Color(myFadeImage.color.r, myFadeImage.color.g, myFadeImage.color.b, Mathf.MoveTowards(myFadeImage.color.a, 0f, Time.deltaTime));
            if (myFadeImage.color.a == 0f)
            {
                StartCoroutine(IntroCo());
            }
        }

        if (mySettings.audioAccessibility)
        {
            // With audio accessibility, fade-out starts by itself once the full narration has
            // played and the audio source is silent, or earlier on A after the fade-in.
            if (introPlayed && !AudioManager.instance.accessibilityAudiosource.isPlaying) // check if playing audio or not
            {
                canFadeOut = true;
            }
            else if(Input.GetButtonDown("A") && fadeIn)
			{
                canFadeOut = true;
            }
        }
        else
        {
            if (Input.GetButtonDown("A") && fadeIn)
            {
                canFadeOut = true;
            }
        }

        // canFadeOut is never cleared, so once set the fade runs to completion; at one alpha unit
        // per second it takes a second from clear to opaque before StartGame.
        if (canFadeOut == true)
        {
            myFadeImage.color = new Color(myFadeImage.color.r, myFadeImage.color.g, myFadeImage.color.b, Mathf.MoveTowards(myFadeImage.color.a, 1f, Time.deltaTime));
            if (myFadeImage.color.a == 1f)
            {
                StartGame();
            }
        }

    }

    IEnumerator IntroCo()
    {
        fadeIn = true;
        AudioManager.instance.PlayAccSound(myIntroClip[0]);
        yield return new WaitForSeconds(myIntroClip[0].length);
        AudioManager.instance.PlayAccSound(myIntroClip[1]);
        yield return new WaitForSeconds(myIntroClip[1].length);
        AudioManager.instance.PlayAccSound(myIntroClip[2]);
        yield return new WaitForSeconds(myIntroClip[2].length);
        if (mySettings.audioAccessibility)
        {
            AudioManager.instance.PlayAccSound(myIntroClip[3]);
            yield return new WaitForSeconds(myIntroClip[3].length);
        }
        else
        {
            AudioManager.instance.PlayAccSound(myIntroClip[4]);
            yield return new WaitForSeconds(myIntroClip[4].length);
        }

        AudioManager.instance.PlayAccSound(myIntroClip[5]);
        yield return new WaitForSeconds(myIntroClip[5].length);
        AudioManager.instance.PlayAccSound(myIntroClip[6]);
        yield return new WaitForSeconds(myIntroClip[6].length);
        // Marks the end of narration, which Update waits on in audio-accessibility mode.
        introPlayed = true;
    }

    public void StartGame()
    {

        // Halts the narration sequence and the current clip before loading firstRoom.
        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();
        SceneManager.LoadScene(firstRoom);
    }
}
