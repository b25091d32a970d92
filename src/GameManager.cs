/*
 * Holds the game's shared state as one persistent singleton: the party's stats, the three
 * inventories, gold, visited rooms and accessibility options, and turns it into per-frame movement
 * and menu permissions. Each inventory is a pair of parallel arrays, one of item IDs with -1 for
 * an empty slot and one of counts, which AddItem and RemoveItem pick by item type and change
 * through one shared routine each. SaveData writes all of this to PlayerPrefs under fixed keys and
 * LoadData reads the same keys back, so the two must change together. Other scripts reach it
 * through the static instance, set in Start.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Player Statistics")]
    public int[] partyMember = new int[4];
    public int[] availablePartyMember;
    public CharStats[] playerStats;
    public int difficulty = 3;

    [Header("Movement Variables")]
	public bool isMenuOpen;
	public bool isDialogActive;
	public bool isTeleporting;
	public bool isShopActive;
    public bool isBattleActive;
    public bool isAccMoving;
    public bool isAccMenuOpen;

    [Header("Inventory Variables")]
	public Item[] referenceItems;
	/// <summary>
	/// Slot IDs with -1 for empty; numberOfItems must be at least as long, since every inventory
	/// routine indexes both arrays with the same slot, and the same holds for the equipment and key
	/// pairs.
	/// </summary>
	public int[] itemsHeld;
    public int[] equipsHeld;
    public int[] keysHeld;
    public int[] numberOfItems;
    public int[] numberOfEquips;
    public int[] numberOfKeys;

    [Header("Gold")]
    public int currentGold;

    public bool audioAccessibility;
    public bool videoAccessibility;
    public bool readingAccessibility;
    public AudioClip mapSfx;
    public Hotspot[] myHotspots;
    public Hotspot myStartingHotspot;
    public Font dyslexicFont;

    /// <summary>
    /// Sets the length of roomVisited in Start and the number of room keys saved and loaded.
    /// </summary>
    public int numberOfRooms;
    public bool newMapEntered = true;
    public bool[] roomVisited;

    /// <summary>
    /// Index into myHotspots of the current hotspot, -1 when none is chosen; HotspotAfterBattle
    /// removes the entry at this index.
    /// </summary>
    public int audioAccCounter = -1;

    public static GameManager instance;

    void Start()
    {
        // Assigned in Start, which Unity runs after every Awake, so scripts that read instance in
        // their own Awake see null.
        instance = this;

        // Keeps this object across scene loads, so the inventory and stats survive LoadScene
        // calls.
        DontDestroyOnLoad(this.gameObject);

        SortItem();

        // The settings copy must come before the audioAccessibility check below, since it can set
        // that flag; the SettingsManager object is destroyed once its values are copied.
        SettingsManager settingsManager = FindObjectOfType<SettingsManager>();

        if (settingsManager != null) 
        {
            settingsManager.SettingsToGameManager();
            Destroy(settingsManager.gameObject);
        }

        if (audioAccessibility)
        {
            InitializeHotspots(true, -1);
        }

        // Created after InitializeHotspots with every room unvisited; this replaces any array set
        // in the inspector.
        roomVisited = new bool[numberOfRooms];
    }

    void Update()
    {
        // Returns early so the menus stay locked while any blocking flag is set; the unlock below
        // runs only when none is.
        if (isMenuOpen || isDialogActive || isTeleporting || isShopActive || isBattleActive || isAccMenuOpen)
        {
            PlayerController.instance.canMove = false;

            if (GameMenu.instance != null)
            {
                GameMenu.instance.canOpenMenu = false;
            }

            if (AccessibilityUI.instance != null)
            {
                AccessibilityUI.instance.canOpenMenu = false;
            }

            return;
        }
        else
        {
            // Accessibility movement stops the player's own movement but still lets the menus
            // open.
            if (isAccMoving)
            {
                PlayerController.instance.canMove = false;
            }
            else
            {
                PlayerController.instance.canMove = true;
            }
        }

        if (GameMenu.instance != null)
        {
            GameMenu.instance.canOpenMenu = true;
        }

        if (AccessibilityUI.instance != null)
        {
            AccessibilityUI.instance.canOpenMenu = true;
        }
    }

    public Item GetItemDetails(int itemToGrab)
    {
        // Linear search by ID that returns the first match, or null when no reference item has
        // that ID.
        for (int i = 0; i < referenceItems.Length; i++)
        {
            if (referenceItems[i].myItemData.itemID == itemToGrab)
            {
                return referenceItems[i];
            }
        }

        return null;
    }

    public void SortItem() 
    {
        // Moves empty slots (-1) to the end of each of the three inventories while keeping held
        // items in order, with counts moving alongside their IDs. Each pass shifts the next entry
        // into every empty slot, and passes repeat while any real ID moved. For example IDs
        // [5,-1,7,-1] become [5,7,-1,-1] after one pass; the second pass moves no real ID and ends
        // the loop.
        bool itemAfterEmptySlot = true;

        while (itemAfterEmptySlot) 
        {
            itemAfterEmptySlot = false;

            for (int i = 0; i < itemsHeld.Length - 1; i++) 
            {
                if(itemsHeld[i] == -1) 
                {
                    itemsHeld[i] = itemsHeld[i + 1];
                    itemsHeld[i + 1] = -1;

                    numberOfItems[i] = numberOfItems[i + 1];
                    // An emptied slot's count is reset to 0, so a -1 slot never keeps an old
                    // amount.
                    numberOfItems[i + 1] = 0;

                    if(itemsHeld[i] != -1) 
                    {
                        itemAfterEmptySlot = true;
                    }
                }
            }
        }

        itemAfterEmptySlot = true;

        while (itemAfterEmptySlot)
        {
            itemAfterEmptySlot = false;

            for (int i = 0; i < equipsHeld.Length - 1; i++)
            {
                if (equipsHeld[i] == -1)
                {
                    equipsHeld[i] = equipsHeld[i + 1];
                    equipsHeld[i + 1] = -1;

                    numberOfEquips[i] = numberOfEquips[i + 1];
                    numberOfEquips[i + 1] = 0;

                    if (equipsHeld[i] != -1)
                    {
                        itemAfterEmptySlot = true;
                    }
                }
            }
        }

        itemAfterEmptySlot = true;

        while (itemAfterEmptySlot)
        {
            itemAfterEmptySlot = false;

            for (int i = 0; i < keysHeld.Length - 1; i++)
            {
                if (keysHeld[i] == -1)
                {
                    keysHeld[i] = keysHeld[i + 1];
                    keysHeld[i + 1] = -1;

                    numberOfKeys[i] = numberOfKeys[i + 1];
                    numberOfKeys[i + 1] = 0;

                    if (keysHeld[i] != -1)
                    {
                        itemAfterEmptySlot = true;
                    }
                }
            }
        }
    }

    public void AddItem(int itemToAdd) 
    {
        // GetItemDetails returns null for an unknown ID, and the switch dereferences that result.
        switch (GetItemDetails(itemToAdd).myItemData.myItemType)
        {
            // Consumables go to the item arrays and keys to the key arrays; every other type goes
            // to the equipment arrays. After adding, the matching menu page is redrawn when
            // GameMenu exists.
            case ItemData.ItemType.Consumable:
                AddItemCycle(itemToAdd, itemsHeld, numberOfItems);

                if (GameMenu.instance != null) 
                { 
                    GameMenu.instance.ShowItemButtons();
                }

                break;
            case ItemData.ItemType.Key:
                AddItemCycle(itemToAdd, keysHeld, numberOfKeys);

                if (GameMenu.instance != null)
                {
                    GameMenu.instance.ShowKeyButtons();
                }

                break;
            default:
                AddItemCycle(itemToAdd, equipsHeld, numberOfEquips);

                if (GameMenu.instance != null)
                {
                    GameMenu.instance.ShowEquipButtons();
                }

                break;
        }
    }

    /// <summary>
    /// The caller picks which pair of arrays is changed: items, equipment or keys.
    /// </summary>
    private void AddItemCycle(int itemToAdd, int[] heldIDs, int[] heldAmounts)
    {
        int newItemPosition = 0;
        bool foundSpace = false;
        // Checked once before the search, so with IDs [-1, 3, -1] adding 3 lands in slot 1, while
        // adding 4 lands in slot 0.
        bool isStacked = System.Array.IndexOf(heldIDs, itemToAdd) != -1;

        for (int i = 0; i < heldIDs.Length; i++)
        {
            // Takes the slot that already holds this ID, else the first empty one, so an empty
            // slot in front of an existing stack starts no second stack.
            if ((heldIDs[i] == -1 && !isStacked) || heldIDs[i] == itemToAdd)
            {
                newItemPosition = i;
                // Setting i past the end stops the loop at the first slot that qualifies.
                i = heldIDs.Length;

                foundSpace = true;
            }
        }

        // With no matching and no empty slot the item is dropped and nothing is logged.
        if (foundSpace)
        {
            bool itemExist = false;

            for (int i = 0; i < referenceItems.Length; i++)
            {
                if (referenceItems[i].myItemData.itemID == itemToAdd)
                {
                    itemExist = true;
                    i = referenceItems.Length;
                }
            }

            if (itemExist)
            {
                Debug.Log(GetItemDetails(itemToAdd) + " added to the inventory!");
                heldIDs[newItemPosition] = itemToAdd;
                // Each call adds exactly one; a new stack starts from the count left in the empty
                // slot, which SortItem sets to 0.
                heldAmounts[newItemPosition]++;
            }
            else
            {
                Debug.LogError(itemToAdd + " does not exists!");
            }
        }
    }

    public void RemoveItem(int itemToRemove)
    {
        // Routes by type the same way as AddItem, but refreshes no menu buttons.
        switch (GetItemDetails(itemToRemove).myItemData.myItemType)
        {
            case ItemData.ItemType.Consumable:
                RemoveItemCycle(itemToRemove, itemsHeld, numberOfItems);

                break;
            case ItemData.ItemType.Key:
                RemoveItemCycle(itemToRemove, keysHeld, numberOfKeys);

                break;
            default:
                RemoveItemCycle(itemToRemove, equipsHeld, numberOfEquips);

                break;
        }
    }

    private void RemoveItemCycle(int itemToRemove, int[] heldIDs, int[] heldAmounts) 
    { 
        bool foundItem = false;
        int itemPosition = 0;

        for (int i = 0; i < heldIDs.Length; i++)
        {
            if (heldIDs[i] == itemToRemove)
            {
                foundItem = true;
                itemPosition = i;
                i = heldIDs.Length;
            }
        }

        if (foundItem)
        {
            // Only one unit is removed per call; when the count reaches 0 the ID becomes -1 but
            // the slot stays where it is, so gaps remain until SortItem runs.
            heldAmounts[itemPosition]--;

            if (heldAmounts[itemPosition] <= 0)
            {
                heldIDs[itemPosition] = -1;
            }

            Debug.LogWarning(GetItemDetails(itemToRemove) + " removed from the inventory!");
        }
        else
        {
            Debug.LogError("Couldn't find " + itemToRemove);
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString("Current_Scene", SceneManager.GetActiveScene().name);

        // The position is saved as three separate floats, read back one by one in LoadData.
        PlayerPrefs.SetFloat("Player_Position_x", PlayerController.instance.transform.position.x);
        PlayerPrefs.SetFloat("Player_Position_y", PlayerController.instance.transform.position.y);
        PlayerPrefs.SetFloat("Player_Position_z", PlayerController.instance.transform.position.z);


        for (int i = 0; i < playerStats.Length; i++)
        {
            // Keys are built from charName, so two characters sharing a name would write to the
            // same keys.
            if (playerStats[i].gameObject.activeInHierarchy)
            {
                PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_active", 1);
            }
            else
            {
                PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_active", 0);
            }

            // Sets current HP to max both in memory and in the saved value, so every save stores
            // the party at full health.
            playerStats[i].currentHp = playerStats[i].maxHp;
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_Level", playerStats[i].playerLevel);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_CurrentExp", playerStats[i].currentExp);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_CurrentHp", playerStats[i].currentHp);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_CurrentMp", playerStats[i].currentMp);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_MaxHp", playerStats[i].maxHp);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_MaxMp", playerStats[i].maxMp);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_Attack", playerStats[i].atk);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_Defence", playerStats[i].def);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_EquippedWpn", playerStats[i].equippedWeapon);
            PlayerPrefs.SetInt("Player_" + playerStats[i].charName + "_EquippedArm", playerStats[i].equippedArmour);
        }

        // Items, equipment and keys are written slot by slot, each ID with its count, and the gold
        // with them.
        for (int i = 0; i < itemsHeld.Length; i++)
        {
            PlayerPrefs.SetInt("ItemInInventory_" + i, itemsHeld[i]);
            PlayerPrefs.SetInt("ItemAmount_" + i, numberOfItems[i]);
        }

        for (int i = 0; i < equipsHeld.Length; i++)
        {
            PlayerPrefs.SetInt("EquipInInventory_" + i, equipsHeld[i]);
            PlayerPrefs.SetInt("EquipAmount_" + i, numberOfEquips[i]);
        }

        for (int i = 0; i < keysHeld.Length; i++)
        {
            PlayerPrefs.SetInt("KeyInInventory_" + i, keysHeld[i]);
            PlayerPrefs.SetInt("KeyAmount_" + i, numberOfKeys[i]);
        }

        PlayerPrefs.SetInt("Current_Gold", currentGold);

        // Loops over numberOfRooms, so roomVisited must already hold that many entries, as Start
        // ensures.
        for (int i = 0; i < numberOfRooms; i++)
        {
            if (roomVisited[i])
            {
                PlayerPrefs.SetInt("RoomVisited_" + i + "_", 1);
            }
            else
            {
                PlayerPrefs.SetInt("RoomVisited_" + i + "_", 0);
            }

        }

        // Quest progress is saved by QuestManager in the same call, so its instance must exist.
        QuestManager.instance.SaveQuestData();

        Debug.Log("Saved game!");
    }

    public void LoadData()
    {
        // Falls back to the active scene's name when no scene has been saved.
        SceneManager.LoadScene(PlayerPrefs.GetString("Current_Scene", SceneManager.GetActiveScene().name));

        // Each axis keeps the current position when its key is missing.
        PlayerController.instance.transform.position = new Vector3(PlayerPrefs.GetFloat("Player_Position_x", PlayerController.instance.transform.position.x),
            PlayerPrefs.GetFloat("Player_Position_y", PlayerController.instance.transform.position.y),
            PlayerPrefs.GetFloat("Player_Position_z", PlayerController.instance.transform.position.z));

        for (int i = 0; i < playerStats.Length; i++)
        {
            // GetInt returns 0 for a missing key, so a character never saved is made inactive and
            // its stats below are set to 0.
            if (PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_active") == 0)
            {
                playerStats[i].gameObject.SetActive(false);
            }
            else
            {
                playerStats[i].gameObject.SetActive(true);
            }

            playerStats[i].playerLevel = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_Level");
            playerStats[i].currentExp = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_CurrentExp");
            playerStats[i].currentHp = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_CurrentHp");
            playerStats[i].currentMp = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_CurrentMp");
            playerStats[i].maxHp = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_MaxHp");
            playerStats[i].maxMp = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_MaxMp");
            playerStats[i].atk = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_Attack");
            playerStats[i].def = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_Defence");
            playerStats[i].equippedWeapon = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_EquippedWpn");
            playerStats[i].equippedArmour = PlayerPrefs.GetInt("Player_" + playerStats[i].charName + "_EquippedArm");
        }

        for (int i = 0; i < numberOfRooms; i++)
        {
            int roomCheck = 0;

            // A missing room key counts as unvisited.
            if (PlayerPrefs.HasKey("RoomVisited_" + i + "_")) 
            { 
                roomCheck = PlayerPrefs.GetInt("RoomVisited_" + i + "_");
            }

            if (roomCheck == 0)
            {
                roomVisited[i] = false;
            }
            else
            {
                roomVisited[i] = true;
            }
        }

        for (int i = 0; i < itemsHeld.Length; i++)
        {
            itemsHeld[i] = PlayerPrefs.GetInt("ItemInInventory_" + i);
            numberOfItems[i] = PlayerPrefs.GetInt("ItemAmount_" + i);
        }

        // Unlike the items above, a missing key loads an empty slot (-1).
        for (int i = 0; i < equipsHeld.Length; i++)
        {
            equipsHeld[i] = PlayerPrefs.GetInt("EquipInInventory_" + i, -1);
            numberOfEquips[i] = PlayerPrefs.GetInt("EquipAmount_" + i);
        }

        for (int i = 0; i < keysHeld.Length; i++)
        {
            keysHeld[i] = PlayerPrefs.GetInt("KeyInInventory_" + i, -1);
            numberOfKeys[i] = PlayerPrefs.GetInt("KeyAmount_" + i);
        }

        // Gold keeps its current value when no save exists.
        currentGold = PlayerPrefs.GetInt("Current_Gold", currentGold);

        QuestManager.instance.LoadQuestData();

        Debug.Log("Loaded game!");
    }

    public void InitializeHotspots(bool restartMap, int hotspotPosition)
    {
        // Does nothing when the scene has no HotspotManager. Otherwise it loads the map audio clip
        // named by the starting hotspot's ID, takes the manager's hotspots and starting point, and
        // stores restartMap and the hotspot index; Start passes true and -1.
        HotspotManager hotspotManager = FindObjectOfType<HotspotManager>();

        if (hotspotManager != null) 
        {
            mapSfx = Resources.Load<AudioClip>(LocalizationManager.instance.path + "Maps/" + LocalizationManager.instance.GetLocalizedAudio(LocalizationFilesCode.maps, hotspotManager.startingPoint.myID));
            // The array is shared with the manager, not copied, until HotspotAfterBattle replaces
            // it.
            myHotspots = hotspotManager.myHotspots;
            myStartingHotspot = hotspotManager.startingPoint;

            newMapEntered = restartMap;
            audioAccCounter = hotspotPosition;

            Debug.Log("Hotspots initialized!");
        }            
    }

    public string[] ReadingAccessibilityStrings(string[] newLines)
    {
        // Changes the caller's array in place and returns that same array, with each line
        // upper-cased only when readingAccessibility is on.
        if (readingAccessibility)
        {
            for (int i = 0; i < newLines.Length; i++)
            {
                newLines[i] = newLines[i].ToUpper();
            }
        }

        return newLines;
    }

    public string ReadingAccessibilityString(string newLine)
    {
        // Single-string form of the method above; returns the input unchanged when the option is
        // off.
        if (readingAccessibility)
        {
            newLine = newLine.ToUpper();
        }

        return newLine;
    }

    public void HotspotAfterBattle()
    {
        // Copies into a list so an entry can be removed, then stores a new, shorter array; the
        // manager's own array is left as it was.
        List<Hotspot> tempHotspotList = new List<Hotspot>(myHotspots);

        tempHotspotList.RemoveAt(audioAccCounter);

        myHotspots = tempHotspotList.ToArray();
    }

    public bool IsRoomVisited(int roomToCheck)
    {
        // Marks the room visited as a side effect, so the first call for a room returns false and
        // every later call returns true; for example room 2 answers false, then true.
        if(roomVisited[roomToCheck])
        {
            return true;
        }

        roomVisited[roomToCheck] = true;

        return false;
    }
}
