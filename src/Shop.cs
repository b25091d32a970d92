/*
 * Drives a shop window that switches between a buy list and a sell list, both built from
 * ItemButtons whose buttonID is their slot index. SelectBuyItem or SelectSellItem fills the info
 * texts and stores selectedItem, which BuyItem and SellItem then act on. Opening either window
 * clears the selection, the notice and the detail panels. Gold and inventory changes go straight
 * to GameManager, and OpenShop and CloseShop set GameManager.isShopActive.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buy and sell for gold. The buy window lists itemsForSale (-1 is an empty slot), the sell window
/// lists GameManager.itemsHeld. Items sell for half their value, rounded down.
/// </summary>
public class Shop : MonoBehaviour
{
    public static Shop instance;

    [Header("Windows")]
    public GameObject shopMenu;
    public GameObject buyWindow;
    public GameObject sellWindow;
    public GameObject buyInfoPanel, buyActionPanel, sellInfoPanel, sellActionPanel;
    public Text goldText;
    public Text noticeText;

    [Header("Items")]
    public int[] itemsForSale;
    public ItemButton[] buyItemButtons;
    public ItemButton[] sellItemButtons;
    public Item selectedItem;
    public Text buyItemName, buyItemDescription, buyItemValue;
    public Text sellItemName, sellItemDescription, sellItemValue;

    void Start()
    {
        instance = this;
    }

    public void OpenShop()
    {
        shopMenu.SetActive(true);
        OpenBuyMenu();
        GameManager.instance.isShopActive = true;
        goldText.text = GameManager.instance.currentGold + "g";
    }

    public void CloseShop()
    {
        shopMenu.SetActive(false);
        GameManager.instance.isShopActive = false;
    }

    public void OpenBuyMenu()
    {
        buyWindow.SetActive(true);
        sellWindow.SetActive(false);
        buyInfoPanel.SetActive(false);
        buyActionPanel.SetActive(false);
        selectedItem = null;
        noticeText.text = "";

        // Button i reads itemsForSale[i], so there can be no more buy buttons than entries in
        // itemsForSale.
        for (int i = 0; i < buyItemButtons.Length; i++)
        {
            buyItemButtons[i].buttonID = i;
            ShowItemButton(buyItemButtons[i], itemsForSale[i], "");
        }
    }

    public void OpenSellMenu()
    {
        buyWindow.SetActive(false);
        sellWindow.SetActive(true);
        sellInfoPanel.SetActive(false);
        sellActionPanel.SetActive(false);
        selectedItem = null;
        noticeText.text = "";
        ShowSellItems();
    }

    private void ShowSellItems()
    {
        // SortItem runs before every redraw, including after each sale. Sell button i then shows
        // itemsHeld slot i with its count.
        GameManager.instance.SortItem();
        for (int i = 0; i < sellItemButtons.Length; i++)
        {
            sellItemButtons[i].buttonID = i;
            ShowItemButton(sellItemButtons[i], GameManager.instance.itemsHeld[i], GameManager.instance.numberOfItems[i].ToString());
        }
    }

    private void ShowItemButton(ItemButton button, int itemID, string amount)
    {
        // An empty slot keeps its button but shows no image or amount.
        button.buttonImage.gameObject.SetActive(itemID != -1);
        button.amountText.text = itemID != -1 ? amount : "";
        if (itemID != -1)
        {
            button.buttonImage.sprite = GameManager.instance.GetItemDetails(itemID).myItemData.itemSprite;
        }
    }

    public void SelectBuyItem(Item buyItem)
    {
        selectedItem = buyItem;
        buyItemName.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, selectedItem.myItemData.itemName);
        buyItemDescription.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, selectedItem.myItemData.description);
        buyItemValue.text = selectedItem.myItemData.value + "g";
    }

    public void SelectSellItem(Item sellItem)
    {
        selectedItem = sellItem;
        sellItemName.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, selectedItem.myItemData.itemName);
        sellItemDescription.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, selectedItem.myItemData.description);
        // Integer division: an item worth 15 shows as selling for 7.
        sellItemValue.text = selectedItem.myItemData.value / 2 + "g";
    }

    public void BuyItem()
    {
        if (selectedItem != null)
        {
            // Buying needs gold at least equal to the value, so exactly enough leaves 0. The "Not
            // enough gold!" notice stays until a window is reopened.
            if (GameManager.instance.currentGold >= selectedItem.myItemData.value)
            {
                GameManager.instance.currentGold -= selectedItem.myItemData.value;
                GameManager.instance.AddItem(selectedItem.myItemData.itemID);
            }
            else
            {
                noticeText.text = "Not enough gold!";
            }
        }

        // The gold text refreshes even when nothing was selected or bought.
        goldText.text = GameManager.instance.currentGold + "g";
    }

    /// <summary>
    /// After the last one is sold, nothing stays selected.
    /// </summary>
    public void SellItem()
    {
        if (selectedItem != null)
        {
            // Gold is credited by the same value / 2 the sell window shows, before RemoveItem
            // takes one away.
            GameManager.instance.currentGold += selectedItem.myItemData.value / 2;
            GameManager.instance.RemoveItem(selectedItem.myItemData.itemID);

            // IndexOf tells whether any slot still holds this id; if one does, the selection stays
            // for another sale.
            if (System.Array.IndexOf(GameManager.instance.itemsHeld, selectedItem.myItemData.itemID) == -1)
            {
                selectedItem = null;
                sellInfoPanel.SetActive(false);
                sellActionPanel.SetActive(false);
            }
        }

        goldText.text = GameManager.instance.currentGold + "g";
        // Redraws the list so that counts and emptied slots match the inventory.
        ShowSellItems();
    }
}
