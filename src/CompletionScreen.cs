using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// This is a script for the Completion Screen of the game.
public class CompletionScreen : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Scene name passed to SceneManager.LoadScene once all three clips have played, so it must be
    /// in the build's scene list.
    /// </summary>
    public string nextRoom; // Next room to be displayed after a few seconds.

    /// <summary>
    /// Its lines are keys into the inventory localization file: [1] intro, [2] to [11] one per
    /// 10-point band from 10 up to 100, [12] the ending below 100, [13] the ending at 100.
    /// </summary>
    public DialogData myDialogData; // Scriptable Object of type DialogData.
    public Text myText; // Text of type UnityEngine.UI.Text.

    #region Private Variables
    /// <summary>
    /// Always holds a whole number, because the division that sets it is done in int before the
    /// float assignment.
    /// </summary>
    float completionPercentage; // Completion percentage variable.

    string introString; // Introduction string.
    string percentageString; // Completion percentage string.
    string endingString; // Ending string.

    AudioClip introClip;
    AudioClip percentageClip;
    AudioClip endingClip;
    #endregion
    #endregion

    #region MonoBehaviour Methods
    /// <summary>
    /// Reads QuestManager, LocalizationManager and AudioManager through their instances, so those
    /// must already exist when this scene starts.
    /// </summary>
    void Start()
    {

        // Must run before the text is built, since it fills all three strings.
        PercentageVariables(); // Get percentage variables.

        // Set the text.
        myText.text = introString + "\r\n" + percentageString + "\r\n" + endingString;

        // Start the coroutine.
        StartCoroutine(StartCompletionScreen());
    }

    void Update()
    {
    }

    // This coroutine plays the audios one after the other, and loads next room.
    IEnumerator StartCompletionScreen()
    {
        AudioManager.instance.PlayAccSound(introClip);
        // A clip that failed to load is null, so PlayAccSound only logs and the wait drops to
        // zero, letting the sequence move on.
        yield return new WaitForSeconds(introClip != null ? introClip.length : 0f); // Wait for intro audio length in seconds.
        // Short gap before the next clip starts.
        yield return new WaitForSeconds(0.1f); 

        AudioManager.instance.PlayAccSound(percentageClip);
        yield return new WaitForSeconds(percentageClip != null ? percentageClip.length : 0f); // Wait for percentage audio length in seconds.
        yield return new WaitForSeconds(0.1f); 

        AudioManager.instance.PlayAccSound(endingClip);
        yield return new WaitForSeconds(endingClip != null ? endingClip.length : 0f); // Wait for ending audio length in seconds.
        yield return new WaitForSeconds(0.1f); 
        
        // Finally, load the next room.
        Destroy(GameManager.instance.gameObject);
        // AudioManager survives scene loads through DontDestroyOnLoad, so it is removed here;
        // otherwise this one would carry over into nextRoom.
        Destroy(AudioManager.instance.gameObject);
        SceneManager.LoadScene(nextRoom);
    }
    #endregion

    #region Methods
    // This method runs through a math to calculate the total completion percentage and sets
    // the percentage strings and audios according to the percentage
    void PercentageVariables()
    {
        // Counter for number of completed tasks
        int completedTasks = 0;

        // For loop that runs through the quest manager list of markers
        // and counts how many of the quest markers are true, which are completed
        for (int i = 0; i < QuestManager.instance.questMarkerNames.Length; i++)
        {
            // If the given index into the questMarkerComplete is true/completed,
            // increment completedTasks by 1
            if (QuestManager.instance.questMarkerComplete[i])
            {
                // The loop takes its bound from questMarkerNames, so questMarkerComplete must be
                // at least as long. questMarkerNames must not be empty, because the percentage is
                // divided by its length in int, which throws on zero.
                completedTasks++;
            }
        }

        // Set the completionPercentage variable equal to the percentage of completed tasks as an int
        completionPercentage = (100 * completedTasks) / QuestManager.instance.questMarkerNames.Length;

        // Load audio and set intro string from language files.
        introClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[1]));
        // Text and clip come from the same key, so what is shown matches what is spoken.
        introString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[1]); // Intro string.

        // Set percentage string and ending string for the different possibilities of completion percentages.

        if (completionPercentage == 100) // Complete completion.
        {
            // Bands use the truncated value. For example, 7 of 9 markers gives 700 / 9 = 77, which
            // the 70 to 79 branch handles with lines[8]. Only all markers complete reaches 100.
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[11]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[11]); // Percentage string.
            
            // Only a full 100 uses lines[13] for the ending; every lower band shares lines[12].
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[13]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[13]); // Ending string.
        }
        else if (completionPercentage < 100 && completionPercentage >= 90) // Completion between 100 and 90
        {
            // Bands cover ten values each, e.g. 90 to 99. Each 10-point step down uses the next
            // lower entry, ending at lines[2] for 10 to 19.
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[10]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[10]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 90 && completionPercentage >= 80) // Completion between 90 and 80
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[9]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[9]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 80 && completionPercentage >= 70) // Completion between 80 and 70
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[8]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[8]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 70 && completionPercentage >= 60) // Completion between 70 and 60
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[7]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[7]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 60 && completionPercentage >= 50) // Completion between 60 and 50
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[6]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[6]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 50 && completionPercentage >= 40) // Completion between 50 and 40
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[5]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[5]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 40 && completionPercentage >= 30) // Completion between 40 and 30
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[4]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[4]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 30 && completionPercentage >= 20) // Completion between 30 and 20
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[3]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[3]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else if (completionPercentage < 20 && completionPercentage >= 10) // Completion between 20 and 10
        {
            percentageClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[2]));
            percentageString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[2]); // Percentage string.
            
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
        else // Completion below 10, which has no band: only the ending is set.
        {
            endingClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, myDialogData.lines[12]));
            endingString = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, myDialogData.lines[12]); // Ending string.
        }
    }
    #endregion
}
