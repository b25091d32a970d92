using UnityEngine;

/// <summary>
/// While the player stands in the trigger, A opens the shop with this keeper's items, unless a
/// dialog, the menu, the accessible menu or the shop itself is open.
/// </summary>
public class ShopKeeper : MonoBehaviour
{
    public int[] itemsForSale;

    private bool canOpen;

    void Update()
    {
        if (canOpen && Input.GetButtonDown("A") && !DialogManager.instance.dialogBox.activeInHierarchy && !GameManager.instance.isMenuOpen && !GameManager.instance.isAccMenuOpen && !GameManager.instance.isShopActive)
        {
            Shop.instance.itemsForSale = itemsForSale;
            Shop.instance.OpenShop();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canOpen = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canOpen = false;
        }
    }
}
