/*
 * Sends the player to another scene from this trigger: at once in normal mode, or on pressing A
 * while inside it in audio-accessibility mode. ChangeRoom sets the teleporting flag and fades out.
 * It plays the optional clips and stores the transition name on the player, and only then loads
 * the scene, where the paired AreaEntrance reads that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaExit : MonoBehaviour
{
    public string areaToLoad;
    public string areaTransitionName;
    public AudioClip myClip;
    public AreaEntrance myEntrance;
    private float waitToLoad = 1.0f;
    private bool accessibleTeleport;
    public TeleportData myTeleportData;

    private void Awake()
    {
        // Copies the transition name to the linked entrance so both sides of the pair share one
        // key; myEntrance must be assigned.
        myEntrance.transitionName = areaTransitionName;
    }


    private void Update()
    {
        if(accessibleTeleport && Input.GetButtonDown("A") && !GameManager.instance.isAccMenuOpen)
        {
            StartCoroutine(ChangeRoom());
            // Cleared straight after starting, so a second A press cannot start another room
            // change.
            accessibleTeleport = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if(!GameManager.instance.audioAccessibility)
            {
                StartCoroutine(ChangeRoom());
            }
            else
            {
                accessibleTeleport = true;
            }
        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player" && GameManager.instance.audioAccessibility)
        {
            accessibleTeleport = false;
        }
    }

    private IEnumerator ChangeRoom()
    {
        GameManager.instance.isTeleporting = true;

        UIFade.instance.FadeScreen(true,false);

        if(myClip!=null)
        {
            AudioManager.instance.PlayAccSound(myClip);
            yield return new WaitForSeconds(myClip.length);

        }
        else
        {
            Debug.LogWarning("Teleport senza clip audio!");
        }

        // The panel and its spoken line appear only when IsRoomVisited reports roomToCheck as not
        // yet visited.
        if(myTeleportData!=null && !GameManager.instance.IsRoomVisited(myTeleportData.roomToCheck))
        {
            AccessibilityUI.instance.ActivateTeleportPanel(LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.maps,myTeleportData.lineID));
            AudioClip clip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Maps/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.maps, myTeleportData.lineID));

            if (clip != null)
            {
                AudioManager.instance.PlayAccSound(clip);
                // Waits the clip's length so the line finishes before the panel is hidden.
                yield return new WaitForSeconds(clip.length);
            }

            AccessibilityUI.instance.DeactivateTeleportPanel();

            
        }
        else
        {
            Debug.LogWarning("Teleport senza teleport data");
        }
        
        // Set before the scene loads so AreaEntrance.Start in the next scene can match it.
        PlayerController.instance.areaTransitionName = areaTransitionName;

        Debug.LogWarning("Entering " + areaTransitionName);

        yield return new WaitForSeconds(waitToLoad);

        SceneManager.LoadScene(areaToLoad);

    }
}
