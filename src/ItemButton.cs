/*
 * Handles a press on a slot button, using buttonID as the slot index into whichever list the
 * current context shows. In a shop it selects the item for the open buy or sell window and shows
 * or hides that window's panels. In battle it opens the item target menu for the held item.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemButton : MonoBehaviour
{
    public int buttonID;
    public Image buttonImage;
    public Text amountText;

    public void Press()
    {
        if(GameManager.instance.isShopActive)
        {
            if(Shop.instance.buyWindow.activeInHierarchy)
            {
                // -1 marks an empty slot; pressing one clears the selection and hides the panels
                // so no earlier item stays selected.
                if(Shop.instance.itemsForSale[buttonID]!=-1)
                {
                    Shop.instance.SelectBuyItem(GameManager.instance.GetItemDetails(Shop.instance.itemsForSale[buttonID]));

                    Shop.instance.buyInfoPanel.SetActive(true);
                    Shop.instance.buyActionPanel.SetActive(true);
                }
                else
                {
                    Shop.instance.selectedItem = null;
                    Shop.instance.buyInfoPanel.SetActive(false);
                    Shop.instance.buyActionPanel.SetActive(false);
                }
            }
            else if (Shop.instance.sellWindow.activeInHierarchy)
            {
                if (GameManager.instance.itemsHeld[buttonID] != -1)
                {
                    Shop.instance.SelectSellItem(GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[buttonID]));

                    Shop.instance.sellInfoPanel.SetActive(true);
                    Shop.instance.sellActionPanel.SetActive(true);
                }
                else
                {
                    Shop.instance.selectedItem = null;
                    Shop.instance.sellInfoPanel.SetActive(false);
                    Shop.instance.sellActionPanel.SetActive(false);

                }
            }

        }

        // Checked separately from the shop branch, not as an else; an empty held slot does nothing
        // in battle.
        if(GameManager.instance.isBattleActive)
        {

            if (GameManager.instance.itemsHeld[buttonID] != -1)
            {
                BattleManager.instance.OpenTargetItemMenu(GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[buttonID]));
            }

        }
    }

    void InventoryUse()
    {

    }

}
