using UnityEngine;

// Singleton for the AudioManager Class.
public class AudioManager : MonoBehaviour
{
    #region Variables
    public static AudioManager instance;

    [Header("Audiosources")]
    public AudioSource ambientalAudiosource; // Audiosource for ambiental sounds.

    public AudioSource sfxAudiosource; // Audiosource for sound effects.

    public AudioSource accessibilityAudiosource; // Audiosource for accessibility sounds.

    [Header("Accessibility")]
    public int[] instructionSfxID; // Instruction sounds' IDs.

    public AudioClip[] instructionSfx; // Instrucion sounds' AudioClips.
    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        // Each Awake overwrites the reference, so callers reach the most recently awakened
        // AudioManager.
        instance = this; // Set the singleton.
        DontDestroyOnLoad(gameObject); // Not destroy object on load.
    }

    void Start()
    {
        // Update the instructions to the current language files.
        UpdateInstructions();
    }
    #endregion

    #region Methods
    // Play background sounds.
    public void PlayBGM(AudioClip musicToPlay)
    {
        // With video accessibility on, music is never started; accessibility sounds still play
        // through PlayAccSound.
        if(!GameManager.instance.videoAccessibility) // If the video accessibility is off.
        { 
            // Asking for the clip already assigned leaves it playing instead of restarting it from
            // the beginning.
            if(ambientalAudiosource.clip != musicToPlay) 
            {
                // Set ambiental audiosource clip and play it.
                ambientalAudiosource.Stop();
                ambientalAudiosource.clip = musicToPlay;
                ambientalAudiosource.Play();
            }
            else
            {
                Debug.LogWarning("Same music!");
            }
        }
    }

    // Stop background sounds.
    public void StopBGM()
    {
        ambientalAudiosource.Stop();
        // Cleared so that asking for the same music again starts it.
        ambientalAudiosource.clip = null;
    }

    // Play sound effect.
    public void PlaySFX(AudioClip newClip)
    {
        if(!GameManager.instance.videoAccessibility) // If the video accessibility is off.
        {
            // Set sfx audiosource clip and play it.
            sfxAudiosource.Stop();
            sfxAudiosource.clip = newClip;
            sfxAudiosource.Play();
        }
    }

    // Play accessibility sound.
    public void PlayAccSound(AudioClip newClip)
    {
        if(newClip != null) // If the sound is not null.
        {
            // Set accessibility audiosource clip and play it.
            accessibilityAudiosource.Stop();
            // One clip per source, so a new accessibility sound cuts off the one still playing.
            accessibilityAudiosource.clip = newClip;
            accessibilityAudiosource.Play();
        }
        else
        {
            Debug.Log("Can't find audioclip!");
        }
    }

    // Play instructions sound.
    public void PlayInstructionSound(int instructionIndex)
    {
        // Set accessibility audiosource clip and play it.
        accessibilityAudiosource.Stop();
        // instructionIndex is a position in instructionSfx, matching the same position in
        // instructionSfxID, not an ID value.
        accessibilityAudiosource.clip = instructionSfx[instructionIndex];
        accessibilityAudiosource.Play();
    }

    // Update instructions to the respective current language.
    public void UpdateInstructions()
    {
        // Load the audioclips from the audios files.
        instructionSfx = new AudioClip[instructionSfxID.Length];

        for(int i = 0; i < instructionSfxID.Length; i++)
        {
            // A missing resource leaves a null entry at this position. This runs from Start, so
            // the clips follow a later language change only if it is called again.
            instructionSfx[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Instructions/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.instructions, instructionSfxID[i]));
        }
    }
    #endregion
}
