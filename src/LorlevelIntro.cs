/*
 * Waits the given seconds after Awake, then raises the fade image's alpha toward 1 by one unit per
 * second. It loads sceneToLoad once the image is fully opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LorlevelIntro : MonoBehaviour
{
    public float seconds;
    public string sceneToLoad;
    private bool startFade;
    public Image myFadeScreen;

    private void Awake()
    {
        StartCoroutine(CloseScene());
    }

    private void Update()
    {
            

        if(startFade)
        {
            myFadeScreen.color = new Color(myFadeScreen.color.r,myFadeScreen.color.g,
            myFadeScreen.color.b,
            Mathf.MoveTowards(myFadeScreen.color.a,1f, Time.deltaTime));

            // MoveTowards returns exactly the target once it is within one step, so this equality
            // is reached.
            if(myFadeScreen.color.a == 1f)
            {
                SceneManager.LoadScene(sceneToLoad);
            }
        }
        
    }

    IEnumerator CloseScene()
    {
        yield return new WaitForSeconds(seconds);
        startFade = true;
    }
}
