/*
 * A number that drifts upward at one unit per second and is queued for destruction with a
 * one-second delay; SetDamage writes the amount, turns it green when color is 1, and nudges it up
 * to half a unit on each axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageNumber : MonoBehaviour
{
    public Text damageText;
    private float lifeTime = 1f;
    private float moveSpeed = 1f;
    private float placementOffset = .5f;

    private void Update()
    {
        Destroy(gameObject, lifeTime);

        transform.position += new Vector3(0f, moveSpeed * Time.deltaTime, 0f);
    }

    public void SetDamage(int damageAmount, int color) 
    {
        if (color == 1) { damageText.color = Color.green; }
        damageText.text = damageAmount.ToString();
        transform.position += new Vector3(Random.Range(-placementOffset, placementOffset), Random.Range(-placementOffset, placementOffset), 0f);
    }
}
