/*
 * Places the persistent player at this entrance when its transitionName matches the name the exit
 * stored, then fades the screen in. In audio-accessibility mode after a teleport, it reinitialises
 * the hotspots before clearing the teleport flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaEntrance : MonoBehaviour
{
    public string transitionName;

    // Start is called before the first frame update
    void Start()
    {
        // A mismatched name leaves the player where it already was.
        if(transitionName == PlayerController.instance.areaTransitionName)
        {
            PlayerController.instance.transform.position = this.gameObject.transform.position;
            Debug.Log("Player located correctly on " + transitionName);
        }

        UIFade.instance.FadeScreen(false,true);

        if(GameManager.instance != null)
        {
            if(GameManager.instance.audioAccessibility && GameManager.instance.isTeleporting)
            {
                GameManager.instance.InitializeHotspots(true,-1);
            }

            GameManager.instance.isTeleporting = false;
        }

        if(AccessibilityUI.instance!=null)
        {
            AccessibilityUI.instance.panelCoroutineDone = false;
        }

    }
}
