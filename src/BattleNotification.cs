/*
 * Activate shows the object and loads awakeTime into a countdown that Update drains each frame,
 * hiding the object at zero; with awakeTime zero or less it never hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleNotification : MonoBehaviour
{
    public Text myText;
    public float awakeTime;
    private float awakeCounter;

    void Update()
    {
        if(awakeCounter > 0)
		{
            awakeCounter -= Time.deltaTime;
            if(awakeCounter <= 0)
			{
                gameObject.SetActive(false);
			}
		}
    }

    public void Activate()
	{
        gameObject.SetActive(true);
        awakeCounter = awakeTime;
	}
}
