/*
 * Language codes available: it and en.
 */
using UnityEngine;

public enum LanguageCode { it,en}
