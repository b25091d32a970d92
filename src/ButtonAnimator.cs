/*
 * Loops a UI Image through the frames of an AnimationData asset. It keeps its own frame and timer
 * instead of the asset's, so each button animates on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAnimator : MonoBehaviour
{
    [SerializeField]
    private Image myImage;

    [SerializeField]
    private AnimationData myAnimationData;

    private float amountTime;
    private int currentFrame = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (currentFrame >= myAnimationData.mySprites.Length)
        {
            currentFrame = 0;
        }

        amountTime += Time.deltaTime;

        // The sprite is written only when the frame changes, so the image keeps its starting
        // sprite until the first step.
        if (amountTime >= (1 / myAnimationData.animSpeed))
        {
            if (currentFrame < myAnimationData.mySprites.Length - 1)
            {
                currentFrame++;
                myImage.sprite = myAnimationData.mySprites[currentFrame];
            }
            else
            {
                currentFrame = 0;
                myImage.sprite = myAnimationData.mySprites[currentFrame];
            }

            amountTime = 0;
        }
    }
}
