/*
 * Selects which localization file a text or audio lookup reads from.
 */
using UnityEngine;

public enum LocalizationFilesCode
{
    mainMenu,
    battle,
    dialogue,
    maps,
    hotspots,
    instructions,
    inventory
}
