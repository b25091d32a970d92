using UnityEngine;

public class MapAnimator : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer mySpriteRenderer;

    [SerializeField]
    private AnimationData myAnimationData;

    private int currentFrame; //current frame of the animation
    private float amountTime; //holder of with how much speed animation has gone

    // Start is called before the first frame update
    void Start()
    {
        // Without animation data Update would throw, so the script is turned off.
        if (myAnimationData == null)
        {
            enabled = false; //disables the script, only if there's no SO of AnimationData loaded
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the index in range if the sprite array has become shorter.
        if (currentFrame >= myAnimationData.mySprites.Length)
        {
            currentFrame = 0;
        }
        amountTime += Time.deltaTime;

        //qui viene gestita la velocita' di spawn delle frames, controllando ogni quanto tempo un'altra frame dovrebbe spawnare
        if (amountTime >= 1f / myAnimationData.animSpeed)
        {
            if (currentFrame < myAnimationData.mySprites.Length - 1)
            {
                currentFrame++;
                mySpriteRenderer.sprite = myAnimationData.mySprites[currentFrame];
            }
            else //reset to start frame
            {
                currentFrame = 0;
                mySpriteRenderer.sprite = myAnimationData.mySprites[currentFrame];
            }
            amountTime = 0;
        }
    }
}
