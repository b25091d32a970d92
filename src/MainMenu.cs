/*
 * Drives the title menu in two modes: a standard mode where a cursor moves over menuButtons, and
 * an audio-accessibility mode where recorded clips read the choices aloud and each choice has its
 * own key. Update dispatches input on myState, and Continue, NewGame, Credits and the
 * accessibility methods change that state. Settings come from a SettingsManager found in Awake and
 * are saved to PlayerPrefs when changed. Labels come from LocalizationManager and clip names from
 * its audio data, so SetNewLanguage must run before any clip plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// AudioStart lasts one frame: Update starts the audio reading and moves on to Audio, so the
    /// reading starts only once.
    /// </summary>
    public enum MainMenuState
    {Standard, AudioStart, Audio, StartGame, Credits}
    public MainMenuState myState;

    [Header("General")]
    public string newGameScene;
    public SettingsManager mySettings;

    [Header("Continue")]
    public GameObject continueButton;
    public string loadingScene;

    [Header("Cursor")]
    public Button[] menuButtons; //0 -> continue; 1->New Game; 2->Credits; 3-> Exit
    public GameObject myCursor;
    public int myCursorPos;
    /// <summary>
    /// Locks cursor movement while the vertical axis is held; CursorCo releases the lock after 0.1
    /// seconds, which sets the repeat rate.
    /// </summary>
    private bool isCursorMoved;

    [Header("Credits")]
    public GameObject myCreditsPanel;

    [Header("Text")]
    public Text continueTxt;
    public Text newgameTxt;
    public Text creditsTxt;
    public Text exitTxt;
    public Text audioTxt;
    public Text videoTxt;
    public Text readTxt;
    public Text diffTxt;

    [Header("Audio")]
    public int[] myStartClipID;
    public int[] myAudioMenuClipID;
    public int[] myDifficultyClipID;

    public AudioClip[] myStartClip;
    public AudioClip[] myAudioMenuClip;
    public AudioClip[] myDifficultyClip; //modalità di difficoltà

    [SerializeField] AudioClip myCreditsClip;





    void Awake()
    {
        // The Continue button shows only when a Current_Scene key is saved; otherwise the cursor
        // starts on New Game at index 1.
        if (PlayerPrefs.HasKey("Current_Scene"))
        {
            continueButton.SetActive(true);
        }
        else
        {
            continueButton.SetActive(false);
            myCursorPos = 1;
        }

        // A SettingsManager must be in the scene, since mySettings is read right after.
        mySettings = FindObjectOfType<SettingsManager>();

        if(mySettings.audioAccessibility)
        {
            myState = MainMenuState.Audio;

            myCursor.SetActive(false);
        }
        else
        {
            myState = MainMenuState.Standard;
        }
    }

    void Start()
    {
        // Clips are rebuilt here for the current language before StartMenu plays them; reversing
        // the two calls would play from arrays not yet rebuilt.
        SetNewLanguage();
        if (mySettings.readingAccessibility) SetMenuFont(mySettings.dyslexicFont);
        StartCoroutine(StartMenu());
    }

    void Update()
    {
        switch(myState)
        {
            case MainMenuState.Standard:
                for ( int i = 0; i < menuButtons.Length; i++)
                {
                    if (i == myCursorPos)
                    {
                        // The cursor sits 200 units to the left of the selected button.
                        myCursor.transform.position = new Vector3(menuButtons[i].transform.position.x - 200, menuButtons[i].transform.position.y, menuButtons[i].transform.position.z);
                        if(Input.GetButtonDown("A"))
                        {
                            menuButtons[i].onClick.Invoke();
                        }
                    }
                }

                // Moving up skips the hidden Continue slot, then wraps below zero. Example: from 1
                // with Continue hidden, 0 is skipped to -1, which wraps to the last button.
                if(Input.GetAxisRaw("Vertical")>0f && !isCursorMoved)
                {
                    myCursorPos -= 1;
                    if (myCursorPos == 0 && !continueButton.activeInHierarchy)
                    {
                        myCursorPos -= 1;
                    }
                    if(myCursorPos<0)
                    {
                        myCursorPos = menuButtons.Length - 1;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }
                if (Input.GetAxisRaw("Vertical") < 0f && !isCursorMoved)
                {
                    // Moving down wraps before the skip, so from the last button with Continue
                    // hidden the cursor goes to 0 and then to 1.
                    myCursorPos += 1;
                    if (myCursorPos >= menuButtons.Length)
                    {
                        myCursorPos = 0;
                    }
                    if (myCursorPos == 0 && !continueButton.activeInHierarchy)
                    {
                        myCursorPos += 1;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }

                if (Input.GetKeyDown(KeyCode.Space))
                {
                    AudioGame();
                }


                break;

            case MainMenuState.AudioStart:
                StartCoroutine(StartAudioMenu());
                myState = MainMenuState.Audio;
                break;

            case MainMenuState.Audio:
                // X continues only while the Continue button is shown, that is, when a saved scene
                // exists.
                if (continueButton.activeInHierarchy&& Input.GetButtonDown("X"))
                {
                    Continue();
                }

                if (Input.GetButtonDown("A"))
                {
                    NewGame();
                }
                if (Input.GetButtonDown("Tab"))
                {
                    Difficulty();
                }
                if (Input.GetButtonDown("B"))
                {
                    // In audio mode, B switches to video accessibility, which turns audio mode off
                    // and brings back the cursor.
                    VideoGame();
                }
                if (Input.GetButtonDown("Esc"))
                {
                    Exit();
                }

                if (Input.GetKeyDown(KeyCode.C))
                {
                    Credits();
                }
                break;

            case MainMenuState.Credits:
                // Any of these keys closes the credits through the same toggle that opened them.
                if (Input.GetButtonDown("A") || Input.GetButtonDown("B") || Input.GetKeyDown(KeyCode.C))
                {
                    Credits();
                }
                break;

            // No input is handled once a scene load has been requested.
            case MainMenuState.StartGame:
                break;

        }




       
    }

    /// <summary>
    /// Plays the first start clip, then either the second one in standard mode or the full menu
    /// reading in audio mode.
    /// </summary>
    IEnumerator StartMenu()
    {
        AudioManager.instance.PlayAccSound(myStartClip[0]);
        yield return new WaitForSeconds(myStartClip[0].length);
        if (!mySettings.audioAccessibility)
        {
            AudioManager.instance.PlayAccSound(myStartClip[1]);
            yield return new WaitForSeconds(myStartClip[1].length);
        }
        else
        {
            StartCoroutine(StartAudioMenu());
        }
    }

    IEnumerator StartAudioMenu()
    {
        // Reads the menu after a one-second pause: the continue clip only when that option is
        // shown, then clips 1, 2, 4, 5 and 3 in that order. myAudioMenuClip therefore needs at
        // least six entries.
        yield return new WaitForSeconds(1.0f);

        if(continueButton.activeInHierarchy)
        {
            AudioManager.instance.PlayAccSound(myAudioMenuClip[0]);
            yield return new WaitForSeconds(myAudioMenuClip[0].length);
        }

        AudioManager.instance.PlayAccSound(myAudioMenuClip[1]);
        yield return new WaitForSeconds(myAudioMenuClip[1].length);
        AudioManager.instance.PlayAccSound(myAudioMenuClip[2]);
        yield return new WaitForSeconds(myAudioMenuClip[2].length);
        AudioManager.instance.PlayAccSound(myAudioMenuClip[4]);
        yield return new WaitForSeconds(myAudioMenuClip[4].length);
        AudioManager.instance.PlayAccSound(myAudioMenuClip[5]);
        yield return new WaitForSeconds(myAudioMenuClip[5].length);
        AudioManager.instance.PlayAccSound(myAudioMenuClip[3]);
        yield return new WaitForSeconds(myAudioMenuClip[3].length);
    }

    IEnumerator CursorCo()
    {
        yield return new WaitForSeconds(0.1f);
        isCursorMoved = false;
    }

    public void Continue()
    {
        // StartGame stops Update from handling further input, and the accessibility clip is
        // stopped before the scene changes.
        myState = MainMenuState.StartGame;
        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();
        SceneManager.LoadScene(loadingScene);
    }

    public void NewGame()
    {
        myState = MainMenuState.StartGame;
        StopAllCoroutines();
        AudioManager.instance.accessibilityAudiosource.Stop();
        SceneManager.LoadScene(newGameScene);
    }

    public void Credits()
    {
        // Closing the credits returns to the state that matches audio accessibility, clears the
        // clip, and starts the menu reading again in either mode.
        if (myCreditsPanel.activeInHierarchy)
        {
            myCreditsPanel.SetActive(false);
            if (mySettings.audioAccessibility)
            {
                myState = MainMenuState.Audio;
            }
            else
            {
                myState = MainMenuState.Standard;
            }
            AudioManager.instance.accessibilityAudiosource.Stop();
            AudioManager.instance.accessibilityAudiosource.clip = null;
            StartCoroutine(StartAudioMenu());
        }
        else
        {
            // Stops the menu reading so the credits clip plays alone, and with it any pending
            // CursorCo, so the cursor is freed here.
            StopAllCoroutines();
            isCursorMoved = false;
            AudioManager.instance.PlayAccSound(myCreditsClip);
            myCreditsPanel.SetActive(true);
            myState = MainMenuState.Credits;
        }
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void AudioGame()
    {
        // Turning audio on saves the flag, stops any reading and frees the cursor lock, then sets
        // AudioStart so the next Update starts the reading.
        mySettings.audioAccessibility = true;
        if (mySettings.audioAccessibility)
        {
            PlayerPrefs.SetInt("AudioAccessibility_", 1);

            StopAllCoroutines();
            isCursorMoved = false;
            AudioManager.instance.accessibilityAudiosource.Stop();
            myState = MainMenuState.AudioStart;

            // The cursor is hidden because audio mode reads the options aloud instead.
            myCursor.SetActive(false);
        }
        else
        {
            PlayerPrefs.SetInt("AudioAccessibility_", 0);

            StopAllCoroutines();
            AudioManager.instance.accessibilityAudiosource.Stop();
            myState = MainMenuState.Standard;

            myCursor.SetActive(true);
        }

        // Video accessibility is switched off and saved, so audio and video modes are never both
        // on.
        if(mySettings.videoAccessibility)
        {
            mySettings.videoAccessibility = false;
            PlayerPrefs.SetInt("VideoAccessibility_", 0);
        }
        UpdateAccText();
    }

    public void VideoGame()
    {
        mySettings.videoAccessibility = true;
        if (mySettings.videoAccessibility)
        {
            PlayerPrefs.SetInt("VideoAccessibility_", 1);
        }
        else
        {
            PlayerPrefs.SetInt("VideoAccessibility_", 0);
        }

        // Leaving audio mode halts the reading and shows the cursor again for standard navigation.
        if (mySettings.audioAccessibility)
        {
            mySettings.audioAccessibility = false;
            PlayerPrefs.SetInt("AudioAccessibility_", 0);
            StopAllCoroutines();
            AudioManager.instance.accessibilityAudiosource.Stop();
            myState = MainMenuState.Standard;

            myCursor.SetActive(true);
        }
        UpdateAccText();
    }

    public void ReadingGame()
    {
        // Reading mode toggles and is saved. It swaps all eight labels to the matching font, and
        // UpdateAccText uppercases them while the mode is on.
        mySettings.readingAccessibility = !mySettings.readingAccessibility;
        if (mySettings.readingAccessibility)
        {
            PlayerPrefs.SetInt("ReadingAccessibility_", 1);
            SetMenuFont(mySettings.dyslexicFont);
        }
        else
        {
            PlayerPrefs.SetInt("ReadingAccessibility_", 0);
            SetMenuFont(mySettings.standardFont);
        }
        UpdateAccText();
    }

    public void Difficulty()
    {
        // Cycles 1 to 5 and back: from 5 it goes to 6 and resets to 1. From 3 it becomes 4 and
        // plays myDifficultyClip[3], so the array needs five clips.
        mySettings.difficulty++;
        if (mySettings.difficulty > 5)
        {
            mySettings.difficulty = 1; 
        }
        // Stopping coroutines ends the menu reading and any pending CursorCo, so the cursor lock
        // is freed here.
        StopAllCoroutines();
        isCursorMoved = false;

        AudioManager.instance.PlayAccSound(myDifficultyClip[mySettings.difficulty-1]);
        PlayerPrefs.SetInt("Difficulty_", mySettings.difficulty);
        UpdateAccText();
    }

    public void UpdateAccText()
    {
        // Labels are the mainMenu strings 39 to 49. Each toggle label picks one of two ids from
        // its flag, and the difficulty label has its number appended.
        continueTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 39);
        newgameTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 40);
        creditsTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 41);
        exitTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 42);

        if (mySettings.audioAccessibility)
        {
            audioTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 43);
        }
        else
        {
            audioTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 44);
        }

        if (mySettings.videoAccessibility)
        {
            videoTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 45);
        }
        else
        {
            videoTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 46);
        }

        if (mySettings.readingAccessibility)
        {
            readTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 47);

        }
        else
        {
            readTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 48);
        }
        diffTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.mainMenu, 49) + " " + mySettings.difficulty;

        // Uppercasing follows the reload, so turning reading mode off restores the stored case on
        // the next call.
        if(mySettings.readingAccessibility)
        {
            continueTxt.text = continueTxt.text.ToUpper();
            newgameTxt.text = newgameTxt.text.ToUpper();
            creditsTxt.text = creditsTxt.text.ToUpper();
            exitTxt.text = exitTxt.text.ToUpper();
            audioTxt.text = audioTxt.text.ToUpper();
            videoTxt.text = videoTxt.text.ToUpper();
            readTxt.text = readTxt.text.ToUpper();
            diffTxt.text = diffTxt.text.ToUpper();
        }
    }

    public void SetMenuFont(Font myFont)
    {
        continueTxt.font = myFont;
        newgameTxt.font = myFont;
        creditsTxt.font = myFont;
        exitTxt.font = myFont;
        audioTxt.font = myFont;
        videoTxt.font = myFont;
        readTxt.font = myFont;
        diffTxt.font = myFont;
    }

    public void ChangeLanguage()
    {
        // Only languages 0 and 1 swap, saving the choice and pointing LocalizationManager at the
        // other text set and Resources folder. Any other value changes nothing but still reloads
        // labels and clips.
        if (mySettings.language == 0)
        {
            mySettings.language = 1;
            PlayerPrefs.SetInt("Language_", 1);

            LocalizationManager.instance.localizationData = mySettings.engLocData;
            LocalizationManager.instance.path = "ENG/";

        }
        else if (mySettings.language == 1)
        {
            mySettings.language = 0;
            PlayerPrefs.SetInt("Language_", 0);

            LocalizationManager.instance.localizationData = mySettings.itaLocData;
            LocalizationManager.instance.path = "ITA/";
        }
        SetNewLanguage();
    }

    public void SetNewLanguage()
    {
        UpdateAccText();

        // Each clip array is rebuilt from its id array. An id gives a file name from the mainMenu
        // audio data, loaded from path plus MainMenu/, so with path ITA/ the clip comes from
        // ITA/MainMenu/ followed by the name. Resources.Load returns null for a name it cannot
        // find.
        myStartClip = new AudioClip[myStartClipID.Length];
        for (int i = 0; i < myStartClipID.Length; i++) 
        {
            myStartClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, myStartClipID[i]));
        }

        myAudioMenuClip = new AudioClip[myAudioMenuClipID.Length];
        for (int i = 0; i < myAudioMenuClipID.Length; i++)
        {
            myAudioMenuClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, myAudioMenuClipID[i]));
        }

        myDifficultyClip = new AudioClip[myDifficultyClipID.Length];
        for (int i = 0; i < myDifficultyClipID.Length; i++)
        {
            myDifficultyClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "MainMenu/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.mainMenu, myDifficultyClipID[i]));
        }

        AudioManager.instance.UpdateInstructions();
    }
}
