/*
 * Asset holding one array of strings, looked up by position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizationData", menuName = "Localization/LocalizationData")]
public class LocalizationData : ScriptableObject
{
    [SerializeField] private string[] localizedString;

    public string[] GetLocalizedString()
    {
        return localizedString;
    }

    /// <summary>
    /// An id outside the array throws; LocalizationManager catches that.
    /// </summary>
    public string GetStringByID(int id)
    {
        return localizedString[id];
    }
}
