/*
 * Stores sprite frames and a speed, and AnimationUpdate steps a SpriteRenderer through them. The
 * frame counter and timer live on the asset, so all callers sharing it share one position.
 */
using UnityEngine;
[CreateAssetMenu]
public class AnimationData : ScriptableObject
{
    public Sprite[] mySprites;
    public float animSpeed;
    [HideInInspector]
    public int currentFrame = 0;
    [HideInInspector]
    public float amountTime;

    public void AnimationUpdate(SpriteRenderer mySpriteRenderer) {

        if (currentFrame >= mySprites.Length)
        {
            currentFrame = 0;
        }

        amountTime += Time.deltaTime;

        // animSpeed is frames per second: 10 gives one frame every 0.1 seconds.
        if (amountTime >= (1 / animSpeed))
        {
            if (currentFrame < mySprites.Length - 1)
            {
                currentFrame++;
            }
            else
            {
                currentFrame = 0;
            }
    
            amountTime = 0;
        }
        mySpriteRenderer.sprite = mySprites[currentFrame];

    }
}
