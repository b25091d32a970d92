using UnityEngine;

// This is a script for attack VFXs.
public class AttackVFX : MonoBehaviour
{
    public float vfxLength; // Length of the VFX.
    public AudioClip sfx; // Sound of the VFX.

    /// <summary>
    /// Uses the shared effects source, so it interrupts any effect sound already playing.
    /// </summary>
    void Start()
    {
        // Play VFX effect sound.
        AudioManager.instance.PlaySFX(sfx);
    }

    void Update()
    {
        // When the VFX time ends, destroy the VFX gameObject.
        Destroy(gameObject, vfxLength);
    }
}
