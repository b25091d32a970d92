/*
 * Drives an audio-narrated accessibility menu and inventory for the first player, plus a hotspot
 * caption panel and a teleport caption. Start loads localized clips from the ID arrays. Update
 * then runs a three-state machine (Close, Idle, Inventory) in which buttons open the menu, switch
 * to the inventory and move a cursor. Each state change replaces the running narration:
 * menuCoroutine holds MenuCo or InventoryCo, and cursorCoroutine holds the reading of the slot
 * under the cursor. StopCurrentCo stops both before anything new plays, and isCursorMoved locks
 * cursor input until the current reading releases it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AccessibilityUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts see null here until this component has started.
    /// </summary>
    public static AccessibilityUI instance;

    /// <summary>
    /// Close means the menu is hidden and X or Y can open it, Idle means the menu is shown, and
    /// Inventory means the item grid takes the input.
    /// </summary>
    public enum AccMenuState
    {        
        Idle,
        Inventory,
        Close
    }

    [Header("Menu")]
    public GameObject accessibleMenu;
    public bool canOpenMenu;
    public Text nameTxt, hpTxt, levelTxt, expTxt;
    public Slider hpSlider, expSlider;
    public Image completionImage;
    public Text potionTxt, completionTxt;
    /// <summary>
    /// Holds whichever narration coroutine is playing, MenuCo or InventoryCo, so it can be stopped
    /// before the next one starts.
    /// </summary>
    private Coroutine menuCoroutine;

    [Header("Panel")]
    public GameObject accessibilityPanel;
    public Text accessibilityText;

    public GameObject teleportPanel;
    public Text teleportText;

    [Header("Inventory")]
    public GameObject inventoryPanel;
    public GameObject actionPanel, infoPanel;
    public ItemButton[] itemButtons;
    public GameObject myCursor;
    /// <summary>
    /// Indexes itemButtons and the GameManager item arrays at the same time; CloseInventory resets
    /// it to 0.
    /// </summary>
    private int inventoryCursor;
    /// <summary>
    /// Input lock, set on each cursor move and cleared by CursorCo or StopCursorCo, so a held stick
    /// moves one slot per reading instead of one slot per frame.
    /// </summary>
    private bool isCursorMoved;
    private Coroutine cursorCoroutine;

    public string selectedItem;
    public Item activeItem;

    public Text activeItemName, activeItemDescription, activeItemAmount;

    /// <summary>
    /// Localization IDs; Start turns each one into the AudioClip at the same index of the matching
    /// clip array.
    /// </summary>
    public int[] menuClipID, inventoryClipID, levelClipID;
    public int nullItemClipID;
    public int menuExitID;

    public AudioClip[] menuClip, inventoryClip, levelClip;
    public AudioClip nullItemClip;
    public AudioClip menuExit;

    /// <summary>
    /// Set by ActivatePanel; while it is true, Update does not show the hotspot panel again.
    /// </summary>
    public bool panelCoroutineDone;
    Coroutine PanelActivationCo;

    public AccMenuState myState = AccMenuState.Close;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        // Swaps every text of this menu to the dyslexic font when reading accessibility is on.
        if (GameManager.instance.readingAccessibility)
        {
            nameTxt.font = GameManager.instance.dyslexicFont;
            hpTxt.font = GameManager.instance.dyslexicFont;
            levelTxt.font = GameManager.instance.dyslexicFont;
            expTxt.font = GameManager.instance.dyslexicFont;
            potionTxt.font = GameManager.instance.dyslexicFont;
            completionTxt.font = GameManager.instance.dyslexicFont;
            accessibilityText.font = GameManager.instance.dyslexicFont;
            activeItemName.font = GameManager.instance.dyslexicFont;
            activeItemDescription.font = GameManager.instance.dyslexicFont;
            activeItemAmount.font = GameManager.instance.dyslexicFont;
        }

        // Clips are loaded from the localized path plus Inventory/, named by the localized audio
        // entry for each ID.
        nullItemClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" +
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, nullItemClipID));
        menuExit = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" +
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, menuExitID));

        // Each clip array is rebuilt with the length of its ID array, so clip indices match ID
        // indices.
        menuClip = new AudioClip[menuClipID.Length];
        for (int i = 0; i < menuClipID.Length; i++)
        {
            menuClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" +
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, menuClipID[i]));
        }

        inventoryClip = new AudioClip[inventoryClipID.Length];
        for (int i = 0; i < inventoryClipID.Length; i++)
        {
            inventoryClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" +
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, inventoryClipID[i]));
        }

        levelClip = new AudioClip[levelClipID.Length];
        for (int i = 0; i < levelClipID.Length; i++)
        {
            levelClip[i] = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" +
            LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, levelClipID[i]));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.audioAccessibility)
        {
            // Menus, shops and battles hide the panel at once. Otherwise the panel is shown once
            // for five seconds and not again until panelCoroutineDone is cleared.
            if (GameManager.instance.isMenuOpen || GameManager.instance.isShopActive || GameManager.instance.isBattleActive)
            {
                accessibilityPanel.SetActive(false);
            }
            else
            {
                if (!panelCoroutineDone)
                {
                    if (PanelActivationCo != null)
                    {
                        StopCoroutine(PanelActivationCo);
                    }
                    PanelActivationCo = StartCoroutine(ActivatePanel());
                }
            }

            // An audioAccCounter of -1 means no hotspot is current, so the starting hotspot's map
            // text is used; otherwise the text of the hotspot at that index is used. The text is
            // rewritten every frame while audio accessibility is on.
            if (GameManager.instance.audioAccCounter != -1)
            {
                accessibilityText.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots,
                          GameManager.instance.myHotspots[GameManager.instance.audioAccCounter].myID);
            }
            else
            {
                accessibilityText.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.maps,
                    GameManager.instance.myStartingHotspot.myID);
            }

            // Applied after either lookup, so both paths get the same reading treatment.
            accessibilityText.text = GameManager.instance.ReadingAccessibilityString(accessibilityText.text);
        }

        switch (myState)
        {

            case AccMenuState.Close:

                // X stops the player's instruction narration and silences the accessibility source
                // before the menu narration starts.
                if (Input.GetButtonDown("X") && canOpenMenu)
                {
                    if (PlayerController.instance.instructionCoroutine != null)
                    {
                        PlayerController.instance.StopCoroutine(PlayerController.instance.instructionCoroutine);
                    }
                    AudioManager.instance.accessibilityAudiosource.Stop();
                    OpenAccessibleMenu();
                }
                // Y opens straight into the inventory. OpenAccessibleMenu starts MenuCo, and
                // ShowInventory then stops it and starts InventoryCo instead. The instructions
                // are stopped as for X.
                if (Input.GetButtonDown("Y") && canOpenMenu)
                {
                    if (PlayerController.instance.instructionCoroutine != null)
                    {
                        PlayerController.instance.StopCoroutine(PlayerController.instance.instructionCoroutine);
                    }
                    OpenAccessibleMenu();
                    ShowInventory();
                }
           
                break;    

            case AccMenuState.Idle:

                if (Input.GetKeyDown(KeyCode.I))
                {
                    ShowInventory();
                }

                if (Input.GetButtonDown("X") || Input.GetButtonDown("B"))
                {
                    CloseAccessibleMenu();
                }

                if (Input.GetButtonDown("Esc") && accessibleMenu.activeInHierarchy)
                {
                    QuitGame();
                }

                break;

            case AccMenuState.Inventory:

                // Every frame the cursor image is placed 50 units left of the button under
                // inventoryCursor. The info panel is refilled for that slot, or hidden if the
                // slot's button is inactive. itemsHeld is indexed by button, so it needs at least
                // as many entries as itemButtons.
                for (int i = 0; i < itemButtons.Length; i++)
                {
                    if (i == inventoryCursor)
                    {
                        myCursor.transform.position = new Vector3(itemButtons[i].transform.position.x - 50, itemButtons[i].transform.position.y, myCursor.transform.position.z);

                        if (itemButtons[i].gameObject.activeInHierarchy)
                        {
                            SelectItem(GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]));
                            infoPanel.SetActive(true);
                        }
                        else
                        {
                            infoPanel.SetActive(false);
                        }
                    }
                }

                // Up and down are read only when audio accessibility is off. They jump 10 slots
                // and clamp: from 4, up gives -6 and stops at 0; with 30 buttons, from 25, down
                // gives 35 and stops at 29.
                if (!GameManager.instance.audioAccessibility)
                {
                    if (Input.GetAxisRaw("Vertical") > 0 && !isCursorMoved)
                    {
                        inventoryCursor -= 10;
                        if (inventoryCursor < 0)
                        {
                            inventoryCursor = 0;
                        }
                        // StopCursorCo clears isCursorMoved, so the lock is set again right after
                        // it.
                        StopCursorCo();
                        isCursorMoved = true;
                        cursorCoroutine = StartCoroutine(CursorCo());
                    }

                    if (Input.GetAxisRaw("Vertical") < 0 && !isCursorMoved)
                    {
                        inventoryCursor += 10;
                        if (inventoryCursor > itemButtons.Length - 1)
                        {
                            inventoryCursor = itemButtons.Length - 1;
                        }
                        StopCursorCo();
                        isCursorMoved = true;
                        cursorCoroutine = StartCoroutine(CursorCo());
                    }
                }

                // Left and right wrap around instead of clamping: right from the last slot goes to
                // 0, and left from 0 goes to the last slot.
                if (Input.GetAxisRaw("Horizontal") > 0 && !isCursorMoved)
                {
                    inventoryCursor++;
                    if (inventoryCursor > itemButtons.Length - 1)
                    {
                        inventoryCursor = 0;
                    }
                    StopCursorCo();
                    isCursorMoved = true;
                    cursorCoroutine = StartCoroutine(CursorCo());
                }

                if (Input.GetAxisRaw("Horizontal") < 0 && !isCursorMoved)
                {
                    inventoryCursor--;
                    if (inventoryCursor < 0)
                    {
                        inventoryCursor = itemButtons.Length - 1;
                    }
                    StopCursorCo();
                    isCursorMoved = true;
                    cursorCoroutine = StartCoroutine(CursorCo());
                }

                // B restarts the full menu narration and returns to Idle. The Idle branch does not
                // see this same press, because the switch runs once per frame.
                if (Input.GetButtonDown("B"))
                {
                    StopCurrentCo();
                    menuCoroutine = StartCoroutine(MenuCo());
                    CloseInventory();
                }
                break;
        }

    }

    /// <summary>
    /// Marks the panel as shown before showing it, so Update does not restart it next frame. Hides
    /// it after five seconds unless Update hides it first.
    /// </summary>
    IEnumerator ActivatePanel()
    {
        panelCoroutineDone = true;
        accessibilityPanel.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        accessibilityPanel.SetActive(false);
    }

    /// <summary>
    /// Fills the stat texts from playerStats[0] and computes quest completion. It then shows the
    /// menu, restarts the narration and enters Idle with the inventory hidden.
    /// </summary>
    public void OpenAccessibleMenu()
    {
        nameTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots, GameManager.instance.playerStats[0].charName);
        hpTxt.text = "HP: " + GameManager.instance.playerStats[0].currentHp + "/" + GameManager.instance.playerStats[0].maxHp;
        levelTxt.text = "LVL: " + GameManager.instance.playerStats[0].playerLevel;

        // maxExp is indexed by the current level, giving the experience needed at that level.
        if (GameManager.instance.playerStats[0].playerLevel < GameManager.instance.playerStats[0].maxLevel)
        {
            expTxt.text = GameManager.instance.playerStats[0].currentExp.ToString() + "/" + GameManager.instance.playerStats[0].maxExp[GameManager.instance.playerStats[0].playerLevel];
            expSlider.maxValue = GameManager.instance.playerStats[0].maxExp[GameManager.instance.playerStats[0].playerLevel];
            // The slider is never set below 75: with currentExp 40 and maxExp 200 it shows 75 of
            // 200, while the text reads 40/200.
            if (GameManager.instance.playerStats[0].currentExp > 75)
            {
                expSlider.value = GameManager.instance.playerStats[0].currentExp;
            }
            else
            {
                expSlider.value = 75;
            }
        }
        else
        {
            ///MAX LEVEL
            expTxt.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, 62);
            // At max level the slider is full and the text is the localized inventory entry 62.
            expSlider.maxValue = 1f;
            expSlider.value = 1f;
        }

        hpSlider.maxValue = GameManager.instance.playerStats[0].maxHp;
        hpSlider.value = GameManager.instance.playerStats[0].currentHp;

        int trueOnes = 0;
        float percentage;
        for (int i = 0; i < QuestManager.instance.questMarkerNames.Length; i++)
        {
            if (QuestManager.instance.questMarkerComplete[i])
            {
                trueOnes++;
            }
        }
        // Integer division before the float assignment gives whole percents: 3 of 8 markers gives
        // 300 / 8 = 37, shown as 37% with a fill of 0.37. Needs at least one quest marker.
        percentage = (100 * trueOnes) / QuestManager.instance.questMarkerNames.Length;
        completionTxt.text = percentage.ToString() + "%";
        completionImage.fillAmount = percentage / 100;

        accessibleMenu.SetActive(true);

        GameManager.instance.isAccMenuOpen = true;

        StopCurrentCo();
        menuCoroutine = StartCoroutine(MenuCo());

        myState = AccMenuState.Idle;

        inventoryPanel.SetActive(false);

    }

    /// <summary>
    /// Narration is stopped first, because StopCurrentCo stops the accessibility source; only then
    /// does the exit clip play.
    /// </summary>
    public void CloseAccessibleMenu()
    {
        StopCurrentCo();

        AudioManager.instance.PlayAccSound(menuExit);

        accessibleMenu.SetActive(false);

        GameManager.instance.isAccMenuOpen = false;

        myState = AccMenuState.Close;
    }

    /// <summary>
    /// SortItem runs first, so itemsHeld and numberOfItems are in their final order before the
    /// buttons are filled by index. Only consumables get a visible button. Empty slots (-1) and
    /// other item types are hidden, which Update and CursorCo treat as empty.
    /// </summary>
    public void ShowInventory()
    {
        GameManager.instance.SortItem();
        actionPanel.SetActive(false);
        infoPanel.SetActive(false);

        for (int i = 0; i < itemButtons.Length; i++)
        {
            // Each button learns its slot index, which matches the itemsHeld index.
            itemButtons[i].buttonID = i;

            if (GameManager.instance.itemsHeld[i] != -1 && GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]).myItemData.myItemType == ItemData.ItemType.Consumable)
            {
                itemButtons[i].buttonImage.gameObject.SetActive(true);
                itemButtons[i].buttonImage.sprite = GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]).myItemData.itemSprite;
                itemButtons[i].amountText.text = GameManager.instance.numberOfItems[i].ToString();
                itemButtons[i].gameObject.SetActive(true);
            }
            else
            {
                itemButtons[i].gameObject.SetActive(false);
            }
        }

        myState = AccMenuState.Inventory;
        inventoryPanel.SetActive(true);

        // Replaces the menu narration with the inventory narration.
        StopCurrentCo();
        menuCoroutine = StartCoroutine(InventoryCo());
    }

    /// <summary>
    /// Shows the localized name and description of newItem, passed through
    /// ReadingAccessibilityString. The amount comes from the count array for the item's type at
    /// inventoryCursor, not from newItem, so callers pass the item under the cursor. Other types
    /// leave the previous amount text in place.
    /// </summary>
    public void SelectItem(Item newItem)
    {
        activeItem = newItem;
        activeItemName.text = GameManager.instance.ReadingAccessibilityString(LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, activeItem.myItemData.itemName));
        activeItemDescription.text = GameManager.instance.ReadingAccessibilityString(LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, activeItem.myItemData.description));

        switch (newItem.myItemData.myItemType)
        {

            case ItemData.ItemType.Consumable:
                activeItemAmount.text = "x" + GameManager.instance.numberOfItems[inventoryCursor].ToString();
                break;

            case ItemData.ItemType.Weapon:
                activeItemAmount.text = "x" + GameManager.instance.numberOfEquips[inventoryCursor].ToString();
                break;

            case ItemData.ItemType.Key:
                activeItemAmount.text = "x" + GameManager.instance.numberOfKeys[inventoryCursor].ToString();
                break;

        }
    }

    /// <summary>
    /// Resets the cursor to 0, so the next opening starts at the first slot.
    /// </summary>
    public void CloseInventory()
    {
        myState = AccMenuState.Idle;

        inventoryPanel.SetActive(false);
        inventoryCursor = 0;
    }

    /// <summary>
    /// Reads the menu in this order: menuClip[0], the level intro and the level number, then
    /// menuClip[1], [3] and [2], with one-second pauses. Needs four menu clips and a level clip for
    /// the current level.
    /// </summary>
    IEnumerator MenuCo()
    {
        AudioManager.instance.PlayAccSound(menuClip[0]);
        yield return new WaitForSeconds(menuClip[0].length);
        yield return new WaitForSeconds(1.0f);

        AudioManager.instance.PlayAccSound(levelClip[0]);
        yield return new WaitForSeconds(levelClip[0].length);

        //NATAN LEVEL
        AudioManager.instance.PlayAccSound(GetNatanLevelClip());
        // GetNatanLevelClip is called again only to get the wait length; it returns the same clip
        // for the same level.
        yield return new WaitForSeconds(GetNatanLevelClip().length);

        yield return new WaitForSeconds(1.0f);

        AudioManager.instance.PlayAccSound(menuClip[1]);
        yield return new WaitForSeconds(menuClip[1].length);
        yield return new WaitForSeconds(1.0f);

        AudioManager.instance.PlayAccSound(menuClip[3]);
        yield return new WaitForSeconds(menuClip[3].length);

        yield return new WaitForSeconds(1.0f);

        AudioManager.instance.PlayAccSound(menuClip[2]);
        yield return new WaitForSeconds(menuClip[2].length);


    }

    /// <summary>
    /// Reads the inventory intro, then either an item's name and description or the empty clip,
    /// then a closing clip. activeItem is the item that Update selected for the cursor slot while
    /// the intro was playing.
    /// </summary>
    IEnumerator InventoryCo()
    {
        AudioManager.instance.PlayAccSound(inventoryClip[0]);
        yield return new WaitForSeconds(inventoryClip[0].length);

        // Only slot 0 decides between the item reading and the empty reading.
        if (GameManager.instance.itemsHeld[0] != -1)
        {
            AudioManager.instance.PlayAccSound(inventoryClip[1]);
            yield return new WaitForSeconds(inventoryClip[1].length);

            AudioClip itemClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, activeItem.myItemData.itemName));
            ///ITEM
            AudioManager.instance.PlayAccSound(itemClip);
            yield return new WaitForSeconds(itemClip.length);

            yield return new WaitForSeconds(0.5f);

            AudioClip itemDescryptionClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, activeItem.myItemData.description));

            AudioManager.instance.PlayAccSound(itemDescryptionClip);
            yield return new WaitForSeconds(itemDescryptionClip.length);
        }
        else
        {
            AudioManager.instance.PlayAccSound(inventoryClip[2]);
            yield return new WaitForSeconds(inventoryClip[2].length);
        }
        AudioManager.instance.PlayAccSound(inventoryClip[3]);
        yield return new WaitForSeconds(inventoryClip[3].length);
    }

    /// <summary>
    /// Reads the slot under the cursor after a move. With audio, the lock is lifted as soon as the
    /// name has played, so the next move can cut off the description through StopCursorCo. An empty
    /// slot plays nullItemClip before unlocking. Without audio, the lock lasts only 0.1 seconds.
    /// </summary>
    IEnumerator CursorCo()
    {
        if (GameManager.instance.audioAccessibility)
        {
            if (itemButtons[inventoryCursor].gameObject.activeInHierarchy)
            {
                SelectItem(GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[inventoryCursor]));
                AudioClip itemClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, activeItem.myItemData.itemName));

                AudioManager.instance.PlayAccSound(itemClip);
                yield return new WaitForSeconds(itemClip.length);
                isCursorMoved = false;

                yield return new WaitForSeconds(0.5f);

                AudioClip itemDescryptionClip = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Inventory/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.inventory, activeItem.myItemData.description));
                AudioManager.instance.PlayAccSound(itemDescryptionClip);
                yield return new WaitForSeconds(itemDescryptionClip.length);
            }

            else
            {
                AudioManager.instance.PlayAccSound(nullItemClip);
                yield return new WaitForSeconds(nullItemClip.length);
                isCursorMoved = false;
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            isCursorMoved = false;
        }
    }

    /// <summary>
    /// Stops the narration in menuCoroutine and the cursor's reading, and silences the
    /// accessibility source.
    /// </summary>
    void StopCurrentCo()
    {
        if (menuCoroutine != null)
            StopCoroutine(menuCoroutine);
        StopCursorCo();
        AudioManager.instance.accessibilityAudiosource.Stop();
    }

    /// <summary>
    /// Stops the reading of the previous cursor move, so its description cannot cut off what
    /// comes next, and frees the cursor it may still hold.
    /// </summary>
    void StopCursorCo()
    {
        if (cursorCoroutine != null)
            StopCoroutine(cursorCoroutine);
        isCursorMoved = false;
    }

    /// <summary>
    /// Maps levels 1 to 10 onto levelClip[1] to levelClip[10], so levelClip needs 11 entries; [0]
    /// is the intro that MenuCo plays first. Any other level returns null.
    /// </summary>
    public AudioClip GetNatanLevelClip()
    {
        AudioClip audioClip = null;
        switch (GameManager.instance.playerStats[0].playerLevel)
        {
            case 1:
                audioClip = levelClip[1];
                break;

            case 2:
                audioClip = levelClip[2];
                break;

            case 3:
                audioClip = levelClip[3];
                break;

            case 4:
                audioClip = levelClip[4];
                break;

            case 5:
                audioClip = levelClip[5];
                break;

            case 6:
                audioClip = levelClip[6];
                break;

            case 7:
                audioClip = levelClip[7];
                break;

            case 8:
                audioClip = levelClip[8];
                break;

            case 9:
                audioClip = levelClip[9];
                break;

            case 10:
                audioClip = levelClip[10];
                break;

        }
        return audioClip;
    }

    /// <summary>
    /// Sets the caption before showing the panel, so the old text never appears.
    /// </summary>
    public void ActivateTeleportPanel(string newLine)
    {
        teleportText.text = newLine;
        teleportPanel.SetActive(true);
    }

    public void DeactivateTeleportPanel()
    {
        teleportPanel.SetActive(false);
    }

    /// <summary>
    /// Loads the main menu and destroys the managers that live across scenes, so none of them are
    /// carried into it. The scene load and the Destroy calls both take effect after the current
    /// frame.
    /// </summary>
    public void QuitGame()
    {
        SceneManager.LoadScene("MainMenu");
        Destroy(GameManager.instance.gameObject);
        Destroy(BattleManager.instance.gameObject);
        Destroy(PlayerController.instance.gameObject);
        Destroy(AudioManager.instance.gameObject);
        Destroy(UIFade.instance.gameObject);
    }

}
