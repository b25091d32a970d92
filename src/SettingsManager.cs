using UnityEngine;

/// <summary>
/// The main menu's settings. Awake reads back the accessibility modes and the difficulty that
/// MainMenu stores, and takes the language from a LocalizationManager kept from an earlier visit
/// to the title ("ENG/" is 1); a fresh run starts on 0. The object stays across scene loads until
/// GameManager takes the settings over and destroys it.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    [Header("Accessibility")]
    public bool audioAccessibility;
    public bool videoAccessibility;
    public bool readingAccessibility;
    public int difficulty = 3;

    [Header("Language")]
    public int language;
    public LocalizationData[] itaLocData = new LocalizationData[7];
    public LocalizationData[] engLocData = new LocalizationData[7];

    [Header("Fonts")]
    public Font dyslexicFont;
    public Font standardFont;

    void Awake()
    {
        audioAccessibility = PlayerPrefs.GetInt("AudioAccessibility_") == 1;
        videoAccessibility = PlayerPrefs.GetInt("VideoAccessibility_") == 1;
        readingAccessibility = PlayerPrefs.GetInt("ReadingAccessibility_") == 1;
        difficulty = PlayerPrefs.GetInt("Difficulty_", difficulty);
        language = LocalizationManager.instance != null && LocalizationManager.instance.path == "ENG/" ? 1 : 0;

        DontDestroyOnLoad(gameObject);
    }

    public void SettingsToGameManager()
    {
        GameManager.instance.audioAccessibility = audioAccessibility;
        GameManager.instance.videoAccessibility = videoAccessibility;
        GameManager.instance.readingAccessibility = readingAccessibility;
        GameManager.instance.difficulty = difficulty;
        GameManager.instance.dyslexicFont = dyslexicFont;
    }
}
