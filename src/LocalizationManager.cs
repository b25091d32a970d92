/*
 * Persistent singleton that resolves text and audio names by file code and id from its current set
 * of LocalizationData assets. It returns an empty string when a lookup fails.
 */
using UnityEngine;
using UnityEngine.Events;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager instance;

    public LocalizationData[] localizationData = new LocalizationData[7];
    public LocalizationData[] audioData = new LocalizationData[7];

    public int language;
    public string path;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // Only this component is destroyed, and the settings lookup below still runs on it.
            Destroy(this);
        }

        // When a SettingsManager exists, text starts on its Italian set, and callers use path as
        // the Resources folder prefix.
        var settings = FindObjectOfType<SettingsManager>();
        if (settings != null)
        {
            localizationData = settings.itaLocData;
            language = 0; //la prima lingua
            path = "ITA/";

        }





    }

    public string GetLocalizedText(LocalizationFilesCode file, int id)
    {
        try
        {
            return localizationData[(int)file].GetStringByID(id);

        }
        catch
        {
            // The file is named by its code, since its entry may be the missing part.
            Debug.Log("String with id: " + id + " not found on file: " + file);
            return string.Empty;
        }
    }

    public string GetLocalizedAudio(LocalizationFilesCode file, int id)
    {
        try
        {
            // Returns audio clip names, not clips; callers load the clips from Resources.
            return audioData[(int)file].GetStringByID(id);

        }
        catch
        {
            Debug.Log("String with id: " + id + " not found on file: " + file);
            return string.Empty;
        }
    }
}
