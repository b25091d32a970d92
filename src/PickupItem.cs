using UnityEngine;

public class PickupItem : MonoBehaviour
{
    private bool canPickup;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The canMove check stops pickup while the player cannot move. The Item component must sit
        // on this same object.
        if(canPickup && Input.GetButtonDown("Fire1") && PlayerController.instance.canMove)
        {
            //aggiungi a inventario quell'oggetto, basato sul suo ID assegnato manualmente
            GameManager.instance.AddItem(GetComponent<Item>().myItemData.itemID);
            //elimina quell'istanza in gioco
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// se il player tocca l'oggetto puo' raccoglierlo
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the Player tag enables pickup, and leaving the trigger disables it again.
        if (other.tag == "Player")
        {
            canPickup = true;
        }
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canPickup = false;
        }
    }
}
