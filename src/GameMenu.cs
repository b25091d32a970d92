/*
 * Runs the in-game pause menu as a state machine polled in Update. myMenuState picks which row of
 * buttons the shared cursor walks, and the A, B, LB and RB buttons and the axes move the cursor or
 * change state. Party, gold, inventory and stats are read from GameManager.instance and drawn into
 * UI Text, Image and Slider arrays indexed by party slot or inventory slot. Public methods such as
 * OpenCharSelectionWindow, UseItem and ToggleWindow change state or redraw panels, and Update
 * triggers buttons by invoking their onClick events. On Android the on-screen menu button is kept;
 * on other platforms Start destroys it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMenu : MonoBehaviour {

    /// <summary>
    /// Close is the first value, so a new component starts closed. InventoryCharChoice is the party
    /// list used to apply a consumable. CharacterSelect picks a party slot for the page held in
    /// nextState.
    /// </summary>
    public enum MenuState { Close, Idle, InventoryItem, InventoryEquip, InventoryKey, InventoryCharChoice, InventorySelect, CharacterSelect, EquipPage, StatusPage, Party }
    [HideInInspector]
    public MenuState myMenuState;
    private MenuState previousState;
    /// <summary>
    /// The page that an A press in CharacterSelect leads to. OpenCharSelectionWindow sets it, and
    /// only the CharacterSelect case reads it.
    /// </summary>
    private MenuState nextState;

    [Header("General")]
    public GameObject myMenu;
    [SerializeField]
    private GameObject myCursor;
    /// <summary>
    /// A debounce flag shared by every cursor in every state. A move sets it and CursorCo clears it
    /// 0.1 s later, so a held stick moves about one step per 0.1 s rather than one step per frame.
    /// </summary>
    private bool isCursorMoved;
    [SerializeField]
    private Button[] idleButtons;
    private int idleCursor;
    [SerializeField]
    private Button[] invTabButtons;
    [SerializeField]
    private Button[] invCharButtons;
    /// <summary>
    /// Serves as the tab index in InventorySelect (0 items, 1 equips, 2 keys) and as the slot index
    /// in the item grid. The transitions between those two states reset it or set it.
    /// </summary>
    private int inventoryCursor;
    private int invCharCursor;
    [SerializeField]
    private Button[] characterButtons;
    private int characterCursor;
    private int statusSelected;
    /// <summary>
    /// True between the first and second A press of a party swap. The chosen slot and its member ID
    /// wait in partyMemberChosenPos and partyMemberChosenID, and both are -1 when nothing is
    /// pending.
    /// </summary>
    private bool isPartyMemberChosen;    
    public GameObject myMenuButton;
    /// <summary>
    /// Controls whether B may open the menu and, on Android, whether myMenuButton may be shown.
    /// </summary>
    public bool canOpenMenu;

    /// <summary>
    /// Sub-windows switched by ToggleWindow. Index 0 is closed when B leaves the tab bar. Index 1
    /// is opened for the status page and closed on leaving it.
    /// </summary>
    public GameObject[] windows;

    /// <summary>
    /// Set in Start, so the most recently started menu is the one other code reaches.
    /// </summary>
    public static GameMenu instance;

    [Header("Character Info")]
    // Character Window
    private CharStats[] playerStats;
    /// <summary>
    /// These arrays are parallel and indexed by party slot, so each needs at least as many entries
    /// as GameManager.instance.partyMember.
    /// </summary>
    public GameObject[] charInfo;
    public Text[] nameText, hpText, mpText, levelText, expText;
    private int[] charInfoID;
    public Slider[] expSlider;
    public Image[] charImage;

    [Header("Status Window")]
    // Status Window
    public GameObject[] statusButton;
    public Text statusName, statusHp, statusMp, statusAtk, statusDef, statusMatk, statusMdef, statusSpd, statusWpnEquipped, statusHlmEquipped, statusArmEquipped, statusBtEquipped, statusAccEquipped, statusExp;
    public Image statusImage;
    private int partyMemberChosenID = -1;
    private int partyMemberChosenPos = -1;

    [Header("Inventory")]
    // Inventory
    public ItemButton[] itemButtons;
    public string selectedItem;
    public Item activeItem;
    public Text activeItemName, activeItemDescription, activeItemAmount, useButtonText;
    public GameObject infoPanel, actionPanel;
    [SerializeField]
    private GameObject itemCharChoice;

    [SerializeField]
    private Text[] itemCharChoiceNames;
    [SerializeField]
    private Text[] itemCharChoiceHps;
    [SerializeField]
    private Text[] itemCharChoiceMps;

    [Header("Gold")]
    // Gold
    public Text goldText;

    public string mainMenuScene;

    // Use this for initialization
    void Start() {
        instance = this;
        // Off Android the on-screen menu button is destroyed. Every later use of myMenuButton in
        // this class sits behind an Android check.
        if(Application.platform != RuntimePlatform.Android) Destroy(myMenuButton);
    }

    // Update is called once per frame
    void Update() {
        // On Android the menu button mirrors the menu: it is shown while the menu is closed and
        // opening is allowed, and hidden while the menu is open or opening is blocked. The
        // activeInHierarchy checks skip SetActive when nothing would change.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (canOpenMenu)
            {
                if (!myMenu.activeInHierarchy && !myMenuButton.activeInHierarchy)
                {
                    myMenuButton.SetActive(true);
                }
                if (myMenu.activeInHierarchy && myMenuButton.activeInHierarchy)
                {
                    myMenuButton.SetActive(false);
                }
            }
            else
            {
                myMenuButton.SetActive(false);
            }
        }
        // Only the branch for the current state runs each frame. Each branch keeps its own cursor
        // index and moves the shared myCursor onto the selected button, keeping the cursor's own
        // z.
        switch (myMenuState) {
            case MenuState.Idle:
                // The loop acts only on the button at idleCursor, where A fires that button's
                // onClick as if it had been clicked.
                for (int i = 0; i < idleButtons.Length; i++) {
                    if (i == idleCursor) {
                        myCursor.transform.position = new Vector3(idleButtons[i].transform.position.x, idleButtons[i].transform.position.y, myCursor.transform.position.z);
                        if (Input.GetButtonDown("A")) {
                            idleButtons[i].onClick.Invoke();
                        }
                    }
                }
                // Up lowers the index and down raises it, wrapping at both ends. With 5 buttons,
                // up from 0 goes to 4 and down from 4 goes to 0.
                if (Input.GetAxisRaw("Vertical") > 0f && !isCursorMoved) {
                    idleCursor--;
                    if (idleCursor < 0) {
                        idleCursor = idleButtons.Length - 1;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }
                if (Input.GetAxisRaw("Vertical") < 0f && !isCursorMoved) {
                    idleCursor++;
                    if (idleCursor > idleButtons.Length - 1) {
                        idleCursor = 0;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }

                // B in the top list closes the whole menu.
                if (Input.GetButtonDown("B")) {
                    CloseMenu();
                }
                break;
            case MenuState.InventoryItem:
                InventoryMovement(0);
                break;
            case MenuState.InventoryEquip:
                InventoryMovement(1);
                break;
            case MenuState.InventoryKey:
                InventoryMovement(2);
                break;
            case MenuState.InventoryCharChoice:
                // A fires the selected party slot's onClick and shows infoPanel again.
                for (int i = 0; i < invCharButtons.Length; i++) {
                    if (i == invCharCursor) {
                        myCursor.transform.position = new Vector3(invCharButtons[i].transform.position.x, invCharButtons[i].transform.position.y, myCursor.transform.position.z);
                        if (Input.GetButtonDown("A")) {
                            invCharButtons[i].onClick.Invoke();
                            infoPanel.SetActive(true);
                        }
                    }
                }
                // Only one inactive button is skipped per step, wrapping at either end. This is
                // enough when a single empty party slot sits next to the cursor.
                if (Input.GetAxisRaw("Vertical") > 0f && !isCursorMoved) {
                    // With 4 slots and slot 0 empty, up from 1 lands on 0, steps to -1, and the
                    // modulo turns that into (-1 + 4) % 4 = 3.
                    invCharCursor--;
                    if (invCharCursor < 0) {
                        invCharCursor = invCharButtons.Length - 1;
                    }

                    if (!invCharButtons[invCharCursor].gameObject.activeInHierarchy) {
                        invCharCursor--;
                    }
                    invCharCursor = (invCharCursor + invCharButtons.Length) % invCharButtons.Length;

                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }
                if (Input.GetAxisRaw("Vertical") < 0f && !isCursorMoved) {
                    // With 4 slots and slot 3 empty, down from 2 lands on 3, steps to 4, and 4 % 4
                    // gives 0.
                    invCharCursor++;
                    if (invCharCursor > invCharButtons.Length - 1) {
                        invCharCursor = 0;
                    }

                    if (!invCharButtons[invCharCursor].gameObject.activeInHierarchy) {
                        invCharCursor++;
                    }
                    invCharCursor = invCharCursor % invCharButtons.Length;

                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }

                // B closes the party list and returns to the consumable grid. inventoryCursor is
                // left as it was, so the cursor goes back to the same slot.
                if (Input.GetButtonDown("B")) {
                    CloseItemCharChoice();
                    myMenuState = MenuState.InventoryItem;
                    invCharCursor = 0;
                }
                break;
            case MenuState.InventorySelect:
                // While a tab is under the cursor, its grid is redrawn every frame, so the grid
                // previews that tab before it is entered. A fires the tab's onClick and resets
                // inventoryCursor to 0, because the same variable becomes the slot index in the
                // grid.
                for (int i = 0; i < invTabButtons.Length; i++) {
                    if (i == inventoryCursor) {
                        myCursor.transform.position = new Vector3(invTabButtons[i].transform.position.x, invTabButtons[i].transform.position.y, myCursor.transform.position.z);
                        switch (i) {
                            case 0:
                                ShowItemButtons();
                                break;
                            case 1:
                                ShowEquipButtons();
                                break;
                            case 2:
                                ShowKeyButtons();
                                break;
                        }
                        if (Input.GetButtonDown("A")) {
                            invTabButtons[i].onClick.Invoke();
                            inventoryCursor = 0;
                        }
                    }
                }
                // Tabs run left to right and wrap at both ends.
                if (Input.GetAxisRaw("Horizontal") > 0f && !isCursorMoved) {
                    inventoryCursor++;
                    if (inventoryCursor > invTabButtons.Length - 1) {
                        inventoryCursor = 0;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }
                if (Input.GetAxisRaw("Horizontal") < 0f && !isCursorMoved) {
                    inventoryCursor--;
                    if (inventoryCursor < 0) {
                        inventoryCursor = invTabButtons.Length - 1;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }

                // B leaves the tabs for the top list and closes window 0.
                if (Input.GetButtonDown("B")) {
                    myMenuState = MenuState.Idle;
                    windows[0].SetActive(false);
                    inventoryCursor = 0;
                }
                break;
            case MenuState.CharacterSelect:
                for (int i = 0; i < characterButtons.Length; i++) {
                    if (i == characterCursor) {
                        myCursor.transform.position = new Vector3(characterButtons[i].transform.position.x, characterButtons[i].transform.position.y, myCursor.transform.position.z);
                        // What A does depends on the page chosen when this state was entered.
                        // nextState is not changed here.
                        switch (nextState) {
                            case MenuState.StatusPage:
                                // An empty slot (-1) has no status to show.
                                if (Input.GetButtonDown("A") && GameManager.instance.partyMember[i] != -1)
                                {
                                    OpenCharacterStatus(i);
                                    ToggleWindow(1);
                                }
                                break;
                            case MenuState.EquipPage:
                                if (Input.GetButtonDown("A"))
                                {
                                }
                                break;
                            case MenuState.Party:
                                // The first A on a slot remembers it, and the second A swaps the
                                // member IDs of the two slots and redraws the party. With
                                // partyMember = [3, -1, 5], A on slot 0 then slot 2 gives [5, -1,
                                // 3]. Picking an empty slot second moves the member into it, and
                                // picking the same slot twice leaves it unchanged.
                                if (Input.GetButtonDown("A") && !isPartyMemberChosen)
                                {
                                    partyMemberChosenID = GameManager.instance.partyMember[i];
                                    partyMemberChosenPos = i;
                                    isPartyMemberChosen = true;
                                }
                                else if (Input.GetButtonDown("A") && isPartyMemberChosen)
                                {
                                    GameManager.instance.partyMember[partyMemberChosenPos] = GameManager.instance.partyMember[i];
                                    GameManager.instance.partyMember[i] = partyMemberChosenID;
                                    UpdateMainStats();
                                    isPartyMemberChosen = false;
                                }
                                break;
                        }
                    }
                }
                if (Input.GetAxisRaw("Vertical") > 0f && !isCursorMoved) {
                    characterCursor--;
                    if (characterCursor < 0) {
                        characterCursor = characterButtons.Length - 1;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }
                if (Input.GetAxisRaw("Vertical") < 0f && !isCursorMoved) {
                    characterCursor++;
                    if (characterCursor > characterButtons.Length - 1) {
                        characterCursor = 0;
                    }
                    isCursorMoved = true;
                    StartCoroutine(CursorCo());
                }

                // B returns to the top list and drops any half-made swap.
                if (Input.GetButtonDown("B")) {
                    myMenuState = MenuState.Idle;
                    characterCursor = 0;
                    isPartyMemberChosen = false;
                    partyMemberChosenID = -1;
                    partyMemberChosenPos = -1;
                }
                break;
            case MenuState.EquipPage:
                break;
            // LB and RB cycle through party slots, wrapping at both ends and passing over empty
            // ones, and redraw the status page. OpenCharacterStatus reads characterCursor, not
            // statusSelected.
            case MenuState.StatusPage:
                // With partyMember = [3, -1, 5], RB from slot 0 skips slot 1 and lands on 2, and
                // RB again wraps back to 0.
                if (Input.GetButtonDown("RB")) {
                    do {
                        characterCursor++;
                        if (characterCursor >= GameManager.instance.partyMember.Length) {
                            characterCursor = 0;
                        }
                    } while (GameManager.instance.partyMember[characterCursor] == -1);

                    OpenCharacterStatus(statusSelected);
                }
                if (Input.GetButtonDown("LB")) {
                    do {
                        characterCursor--;
                        if (characterCursor < 0) {
                            characterCursor = GameManager.instance.partyMember.Length - 1;
                        }
                    } while (GameManager.instance.partyMember[characterCursor] == -1);

                    OpenCharacterStatus(statusSelected);
                }

                // The shared cursor is hidden on every frame of the status page. It is shown again
                // only when B returns to character selection, which also closes window 1.
                myCursor.SetActive(false);
                if (Input.GetButtonDown("B")) {
                    myCursor.SetActive(true);
                    myMenuState = MenuState.CharacterSelect;
                    windows[1].SetActive(false);
                }
                break;
            case MenuState.Close:
                // While the menu is closed, B reopens it, but only when canOpenMenu allows it.
                if (Input.GetButtonDown("B") && canOpenMenu) {
                    OpenMenu();
                }
                break;
        }
    }

    /// <summary>
    /// Opening goes straight into the consumable grid, not the top list, with all cursors reset.
    /// UpdateMainStats fills playerStats, which OpenCharacterStatus later reads, and
    /// ShowItemButtons fills the grid. GameManager.instance.isMenuOpen is raised here and lowered
    /// in CloseMenu.
    /// </summary>
    public void OpenMenu() {
        myMenuState = MenuState.InventoryItem;
        myMenu.SetActive(true);
        idleCursor = 0;
        inventoryCursor = 0;
        characterCursor = 0;
        if (Application.platform == RuntimePlatform.Android) myMenuButton.SetActive(false);
        UpdateMainStats();
        ShowItemButtons();
        GameManager.instance.isMenuOpen = true;
    }
    /// <summary>
    /// Hides every sub-window, the party list and the menu itself before returning to Close, so the
    /// next OpenMenu starts with no panel left open.
    /// </summary>
    public void CloseMenu() {
        for (int i = 0; i < windows.Length; i++) {
            windows[i].SetActive(false);
        }
        myMenu.SetActive(false);
        if (Application.platform == RuntimePlatform.Android) myMenuButton.SetActive(true);
        GameManager.instance.isMenuOpen = false;
        itemCharChoice.SetActive(false);
        myMenuState = MenuState.Close;
    }

    /// <summary>
    /// Copies the GameManager stats array into playerStats, then fills the row for each party slot.
    /// A filled slot is matched to the stats entry whose ID equals the member ID. An empty slot
    /// (-1) has its texts, slider and image cleared. charInfo rows are only switched on here, never
    /// off.
    /// </summary>
    public void UpdateMainStats() {
        playerStats = GameManager.instance.playerStats;
        for (int i = 0; i < GameManager.instance.partyMember.Length; i++) {
            if (GameManager.instance.partyMember[i] != -1) {
                for (int m = 0; m < playerStats.Length; m++) {
                    if (GameManager.instance.partyMember[i] == playerStats[m].ID) {
                        charInfo[i].SetActive(true);
                        nameText[i].text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots, playerStats[m].charName);
                        hpText[i].text = "HP: " + playerStats[m].currentHp + "/" + playerStats[m].maxHp;
                        mpText[i].text = "MP: " + playerStats[m].currentMp + "/" + playerStats[m].maxMp;
                        levelText[i].text = "LVL: " + playerStats[m].playerLevel;
                        // maxExp is indexed by level. At level 2 with maxExp[2] = 100 and 40
                        // gained, the text reads 40/100 and the slider sits at 40 of 100.
                        expText[i].text = playerStats[m].currentExp + "/" + playerStats[m].maxExp[playerStats[m].playerLevel];
                        expSlider[i].maxValue = playerStats[m].maxExp[playerStats[m].playerLevel];
                        expSlider[i].value = playerStats[m].currentExp;
                        charImage[i].sprite = playerStats[m].charImage;
                    }
                }
            }
            else {
                nameText[i].text = "";
                hpText[i].text = "";
                mpText[i].text = "";
                levelText[i].text = "";
                expText[i].text = "";
                expSlider[i].maxValue = 0;
                expSlider[i].value = 0;
                charImage[i].sprite = null;
            }

        }

        // The gold amount gets a g suffix, for example 250 g.
        goldText.text = GameManager.instance.currentGold.ToString() + " g";
    }

    /// <summary>
    /// Clears the shared move flag after 0.1 s of scaled game time.
    /// </summary>
    private IEnumerator CursorCo() {
        yield return new WaitForSeconds(0.1f);
        isCursorMoved = false;
    }

    /// <summary>
    /// Opens windowNumber if it was closed and closes it if it was open. Every other window and the
    /// party list are closed either way. It then redraws party stats and clears the selected item
    /// and its panels, so no item stays selected across windows.
    /// </summary>
    public void ToggleWindow(int windowNumber) {
        for (int i = 0; i < windows.Length; i++) {
            if (i == windowNumber) {
                windows[i].SetActive(!windows[i].activeInHierarchy);
            }
            else {
                windows[i].SetActive(false);
            }
            itemCharChoice.SetActive(false);
        }

        UpdateMainStats();
        activeItem = null;
        infoPanel.SetActive(false);
        actionPanel.SetActive(false);
    }

    /// <summary>
    /// Maps the string passed by a button to the page that character selection will open. An
    /// unrecognised string leaves nextState as it was. The cursor restarts at slot 0.
    /// </summary>
    public void OpenCharSelectionWindow(string newState) {
        switch (newState) {
            case "status":
                nextState = MenuState.StatusPage;
                break;
            case "equip":
                nextState = MenuState.EquipPage;
                break;
            case "party":
                nextState = MenuState.Party;
                break;
        }

        characterCursor = 0;
        myMenuState = MenuState.CharacterSelect;
    }

    /// <summary>
    /// Reads the member in the slot at characterCursor and indexes playerStats directly by that
    /// member ID. This assumes the stats entry for ID n sits at index n of the array last copied by
    /// UpdateMainStats. An equipment slot holding -1 shows blank; any other slot shows the item's
    /// localized name.
    /// </summary>
    public void OpenCharacterStatus(int selectedChar) {
        selectedChar = GameManager.instance.partyMember[characterCursor];

        statusImage.sprite = playerStats[selectedChar].charImage;
        statusName.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots, playerStats[selectedChar].charName);
        statusHp.text = playerStats[selectedChar].currentHp + "/" + playerStats[selectedChar].maxHp;
        statusMp.text = playerStats[selectedChar].currentMp + "/" + playerStats[selectedChar].maxMp;
        statusAtk.text = playerStats[selectedChar].atk.ToString();
        statusDef.text = playerStats[selectedChar].def.ToString();
        statusMatk.text = playerStats[selectedChar].matk.ToString();
        statusMdef.text = playerStats[selectedChar].mdef.ToString();
        statusSpd.text = playerStats[selectedChar].spd.ToString();
        if (playerStats[selectedChar].equippedWeapon != -1) {
            statusWpnEquipped.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(playerStats[selectedChar].equippedWeapon).myItemData.itemName);
        }
        else {
            statusWpnEquipped.text = "";
        }
        if (playerStats[selectedChar].equippedHelm != -1) {
            statusHlmEquipped.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(playerStats[selectedChar].equippedHelm).myItemData.itemName);
        }
        else {
            statusHlmEquipped.text = "";
        }
        if (playerStats[selectedChar].equippedArmour != -1) {
            statusArmEquipped.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(playerStats[selectedChar].equippedArmour).myItemData.itemName);
        }
        else {
            statusArmEquipped.text = "";
        }
        if (playerStats[selectedChar].equippedBoot != -1) {
            statusBtEquipped.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(playerStats[selectedChar].equippedBoot).myItemData.itemName);
        }
        else {
            statusBtEquipped.text = "";
        }
        if (playerStats[selectedChar].equippedAccessory != -1) {
            statusAccEquipped.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, GameManager.instance.GetItemDetails(playerStats[selectedChar].equippedAccessory).myItemData.itemName);

        }
        else {
            statusAccEquipped.text = "";
        }
        // Shows the experience still needed for the next level: maxExp[level] of 100 minus
        // currentExp of 40 gives 60.
        statusExp.text = (playerStats[selectedChar].maxExp[playerStats[selectedChar].playerLevel] - playerStats[selectedChar].currentExp).ToString();
        // Setting the state here means a call from CharacterSelect moves the menu onto the status
        // page.
        myMenuState = MenuState.StatusPage;
    }

    /// <summary>
    /// Sorts the inventory first, then hides the detail panels and sets up every grid button. A
    /// slot is shown with its sprite and count only when itemsHeld has an ID there whose type is
    /// Consumable; otherwise it is hidden. buttonID stores the slot index on each button.
    /// </summary>
    public void ShowItemButtons() {
        GameManager.instance.SortItem();

        actionPanel.SetActive(false);
        infoPanel.SetActive(false);

        for (int i = 0; i < itemButtons.Length; i++) {
            itemButtons[i].buttonID = i;
            if (GameManager.instance.itemsHeld[i] != -1 && GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]).myItemData.myItemType == ItemData.ItemType.Consumable) {
                itemButtons[i].buttonImage.gameObject.SetActive(true);
                itemButtons[i].buttonImage.sprite = GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]).myItemData.itemSprite;
                itemButtons[i].amountText.text = GameManager.instance.numberOfItems[i].ToString();
                itemButtons[i].gameObject.SetActive(true);
            }
            else {
                itemButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void GoToItemMenu() {
        myMenuState = MenuState.InventoryItem;
    }

    /// <summary>
    /// Uses the same layout as ShowItemButtons over equipsHeld and numberOfEquips, showing only
    /// items of type Weapon.
    /// </summary>
    public void ShowEquipButtons() {
        GameManager.instance.SortItem();

        actionPanel.SetActive(false);
        infoPanel.SetActive(false);

        for (int i = 0; i < itemButtons.Length; i++) {
            itemButtons[i].buttonID = i;
            if (GameManager.instance.equipsHeld[i] != -1 && GameManager.instance.GetItemDetails(GameManager.instance.equipsHeld[i]).myItemData.myItemType == ItemData.ItemType.Weapon) {
                itemButtons[i].buttonImage.gameObject.SetActive(true);
                itemButtons[i].buttonImage.sprite = GameManager.instance.GetItemDetails(GameManager.instance.equipsHeld[i]).myItemData.itemSprite;
                itemButtons[i].amountText.text = GameManager.instance.numberOfEquips[i].ToString();
                itemButtons[i].gameObject.SetActive(true);
            }
            else {
                itemButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void GoToEquipMenu() {
        myMenuState = MenuState.InventoryEquip;
    }

    /// <summary>
    /// Uses the same layout as ShowItemButtons over keysHeld and numberOfKeys, showing only items
    /// of type Key.
    /// </summary>
    public void ShowKeyButtons() {
        GameManager.instance.SortItem();

        actionPanel.SetActive(false);
        infoPanel.SetActive(false);

        for (int i = 0; i < itemButtons.Length; i++) {
            itemButtons[i].buttonID = i;
            if (GameManager.instance.keysHeld[i] != -1 && GameManager.instance.GetItemDetails(GameManager.instance.keysHeld[i]).myItemData.myItemType == ItemData.ItemType.Key) {
                itemButtons[i].buttonImage.gameObject.SetActive(true);
                itemButtons[i].buttonImage.sprite = GameManager.instance.GetItemDetails(GameManager.instance.keysHeld[i]).myItemData.itemSprite;
                itemButtons[i].amountText.text = GameManager.instance.numberOfKeys[i].ToString();
                itemButtons[i].gameObject.SetActive(true);
            }
            else {
                itemButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void GoToKeyMenu() {
        myMenuState = MenuState.InventoryKey;
    }

    /// <summary>
    /// Runs the grid for one tab, where 0, 1 and 2 select the held arrays read below. On a shown
    /// slot, the item's details fill the info panel every frame; on a hidden slot, the panel is
    /// hidden.
    /// </summary>
    private void InventoryMovement(int mySelectedTab) {
        for (int i = 0; i < itemButtons.Length; i++) {
            if (i == inventoryCursor) {
                myCursor.transform.position = new Vector3(itemButtons[i].transform.position.x, itemButtons[i].transform.position.y, myCursor.transform.position.z);
                if (itemButtons[i].gameObject.activeInHierarchy) {
                    switch (mySelectedTab) {
                        case 0:
                            SelectItem(GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]));
                            break;
                        case 1:
                            SelectItem(GameManager.instance.GetItemDetails(GameManager.instance.equipsHeld[i]));
                            break;
                        case 2:
                            SelectItem(GameManager.instance.GetItemDetails(GameManager.instance.keysHeld[i]));
                            break;
                    }
                    infoPanel.SetActive(true);
                    // Only the consumable tab responds to A. The slot's button fires, and control
                    // passes to the party list with its cursor at the top. Equips and keys are
                    // view-only here.
                    if (Input.GetButtonDown("A") && mySelectedTab == 0) {
                        itemButtons[i].GetComponent<Button>().onClick.Invoke();
                        invCharCursor = 0;
                        myMenuState = MenuState.InventoryCharChoice;
                    }
                }
                else {
                    infoPanel.SetActive(false);
                }
            }
        }

        // Up and down jump 10 slots and clamp at the ends instead of wrapping. With 25 slots, down
        // from 22 gives 32, clamped to 24, and up from 4 gives -6, clamped to 0. Left and right
        // step one slot and wrap across the whole grid.
        if (Input.GetAxisRaw("Vertical") > 0f && !isCursorMoved) {
            inventoryCursor -= 10;
            if (inventoryCursor < 0) {
                inventoryCursor = 0;
            }

            isCursorMoved = true;
            StartCoroutine(CursorCo());
        }
        if (Input.GetAxisRaw("Vertical") < 0f && !isCursorMoved) {
            inventoryCursor += 10;
            if (inventoryCursor > itemButtons.Length - 1) {
                inventoryCursor = itemButtons.Length - 1;
            }

            isCursorMoved = true;
            StartCoroutine(CursorCo());
        }
        if (Input.GetAxisRaw("Horizontal") > 0f && !isCursorMoved) {
            inventoryCursor++;
            if (inventoryCursor > itemButtons.Length - 1) {
                inventoryCursor = 0;
            }
            isCursorMoved = true;
            StartCoroutine(CursorCo());
        }
        if (Input.GetAxisRaw("Horizontal") < 0f && !isCursorMoved) {
            inventoryCursor--;
            if (inventoryCursor < 0) {
                inventoryCursor = itemButtons.Length - 1;
            }

            isCursorMoved = true;
            StartCoroutine(CursorCo());
        }

        // B returns to the tab bar with the cursor on the tab that was open, since tab numbers and
        // tab-bar indices match.
        if (Input.GetButtonDown("B")) {
            myMenuState = MenuState.InventorySelect;
            inventoryCursor = mySelectedTab;
        }
    }

    /// <summary>
    /// The count is read at inventoryCursor from the array matching the item's type, so newItem is
    /// taken to be the item in the slot under the cursor. The count arrays run parallel to the
    /// held-ID arrays.
    /// </summary>
    public void SelectItem(Item newItem) {
        activeItem = newItem;
        activeItemName.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, activeItem.myItemData.itemName);
        activeItemDescription.text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.inventory, activeItem.myItemData.description);

        switch (newItem.myItemData.myItemType) {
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

    public void UseItem(int selectChar) {
        // selectChar is the party slot; the item goes to the member in it. When more than one of
        // the item remains, the player stays on character choice to use it again. When the last
        // one is used, the character list closes and control goes back to the item grid, redrawn
        // without it.
        if (GameManager.instance.numberOfItems[inventoryCursor] > 1) {
            activeItem.Use(GameManager.instance.partyMember[selectChar]);
        } else if (GameManager.instance.numberOfItems[inventoryCursor] == 1) {
            activeItem.Use(GameManager.instance.partyMember[selectChar]);
            CloseItemCharChoice();
            myMenuState = MenuState.InventoryItem;
            ShowItemButtons();
            return;
        }

        // With copies left, the amount text and the party rows are refreshed, and the party list
        // stays open.
        SelectItem(activeItem);
        OpenItemCharChoice();
    }

    /// <summary>
    /// The panels are hidden and the grid redrawn only when no slot still holds the item's ID after
    /// removal, or when no item is active. While copies remain, the panels stay open for the next
    /// discard.
    /// </summary>
    public void DiscardItem() {
        bool isNoLongerHeld = true;
        if (activeItem != null) {
            GameManager.instance.RemoveItem(activeItem.myItemData.itemID);
            // Only itemsHeld is scanned, so this checks the consumable slots alone.
            for (int i = 0; i < GameManager.instance.itemsHeld.Length; i++) {
                if (GameManager.instance.itemsHeld[i] == activeItem.myItemData.itemID) {
                    isNoLongerHeld = false;
                }
            }
        }

        if (isNoLongerHeld) {
            infoPanel.SetActive(false);
            actionPanel.SetActive(false);
            ShowItemButtons();
        }
    }
    /// <summary>
    /// Switches to the party list and fills the rows from GameManager.instance.playerStats, indexed
    /// directly by member ID.
    /// </summary>
    public void OpenItemCharChoice() {
        myMenuState = MenuState.InventoryCharChoice;
        itemCharChoice.SetActive(true);
        // There is one row per party slot, showing the member in that slot. An empty slot (-1)
        // hides its button, and the navigation above then skips it.
        for (int i = 0; i < GameManager.instance.partyMember.Length; i++) {
            if (GameManager.instance.partyMember[i] != -1) {
                CharStats member = GameManager.instance.playerStats[GameManager.instance.partyMember[i]];
                invCharButtons[i].gameObject.SetActive(true);
                itemCharChoiceNames[i].text = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots, member.charName);
                itemCharChoiceHps[i].text = member.currentHp.ToString() + "/" + member.maxHp.ToString();
                itemCharChoiceMps[i].text = member.currentMp.ToString() + "/" + member.maxMp.ToString();
                // The row's parent object is shown only while that member's own game object is
                // active in the hierarchy, separately from the button.
                itemCharChoiceNames[i].transform.parent.gameObject.SetActive(member.gameObject.activeInHierarchy);
            }
            else
            {
                invCharButtons[i].gameObject.SetActive(false);
            }
        }
    }

    public void CloseItemCharChoice() {
        itemCharChoice.SetActive(false);
    }

    public void PartySelect() {
        myMenuState = MenuState.Party;
    }

    public void PlayButtonSound() {
    }

    /// <summary>
    /// Writes the GameManager data first, then the quest data.
    /// </summary>
    public void SaveGame() {
        GameManager.instance.SaveData();
        QuestManager.instance.SaveQuestData();
    }

    /// <summary>
    /// Loads mainMenuScene and destroys the GameManager, PlayerController and AudioManager
    /// singletons along with this menu, so the main menu starts without any of them.
    /// </summary>
    public void QuitGame() {
        SceneManager.LoadScene(mainMenuScene);
        Destroy(GameManager.instance.gameObject);
        Destroy(PlayerController.instance.gameObject);
        Destroy(AudioManager.instance.gameObject);
        Destroy(this.gameObject);
    }

}
