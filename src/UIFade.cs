/*
 * Fades a full-screen image's alpha toward black or clear. FadeScreen sets the direction, and
 * Update moves the alpha at fadeSpeed per second until it arrives, then clears that flag. The
 * object persists across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour
{
    public static UIFade instance;

    [Header("Fade Variables")]
    public Image myFadeScreen;
    public float fadeSpeed;


    private bool shouldFadeToBlack, shouldFadeFromBlack;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (shouldFadeToBlack)
        {
            // MoveTowards lands exactly on its target, so the equality check ends the fade: with a
            // fadeSpeed of 2, alpha goes from 0 to 1 in half a second.
            myFadeScreen.color = new Color(myFadeScreen.color.r, myFadeScreen.color.g, myFadeScreen.color.b, Mathf.MoveTowards(myFadeScreen.color.a, 
                1f, fadeSpeed * Time.deltaTime));

            if (myFadeScreen.color.a == 1)
            {
                shouldFadeToBlack = false;
            }
        }

        if (shouldFadeFromBlack)
        {
            myFadeScreen.color = new Color(myFadeScreen.color.r, myFadeScreen.color.g, myFadeScreen.color.b, Mathf.MoveTowards(myFadeScreen.color.a,
                0f, fadeSpeed * Time.deltaTime));

            if (myFadeScreen.color.a == 0)
            {
                shouldFadeFromBlack = false;
            }
        }
    }

    public void FadeScreen(bool toBlack, bool fromBlack)
    {
        shouldFadeToBlack = toBlack;
        shouldFadeFromBlack = fromBlack;
    }
}
