// The world the host builds in the place of Unity's scene files, prefabs and assets: the smallest
// one in which every job of the game can be played. Prefabs sit under an inactive holder that is
// kept across scenes, so they neither run nor are found, like prefab assets.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build runs once per boot and creates the shared assets and prefabs. After that, every scene load
/// calls BuildScene, which builds that scene's objects from the static fields filled here. Build
/// must therefore finish before any scene loads.
/// </summary>
public static class World
{
    /// <summary>
    /// One LocalizationData per LocalizationFilesCode name, in the order Enum.GetNames returns
    /// those names, for each of the three folders.
    /// </summary>
    public static LocalizationData[] ita, eng, audio;
    /// <summary>
    /// Each item's position in this array equals its itemID, and the held arrays in GameManager
    /// store these ids (Potion 0 through Key 5).
    /// </summary>
    public static Item[] items;
    private static Font dyslexicFont, standardFont;
    private static Transform holder;
    private static GameObject gameManagerPrefab, uiScreenPrefab, playerPrefab, audioManagerPrefab, battleManagerPrefab, localizationManagerPrefab;
    private static DialogData personDialog, signDialog, choiceDialog, endingDialog, completionDialog;
    private static BattleData forestBattle;

    public static void Build()
    {
        // The loads read from Resources.root, which Host.Boot sets before calling Build.
        string[] files = Enum.GetNames(typeof(LocalizationFilesCode));
        ita = files.Select(f => Resources.Load<LocalizationData>("Localization/ITA/" + f)).ToArray();
        eng = files.Select(f => Resources.Load<LocalizationData>("Localization/ENG/" + f)).ToArray();
        audio = files.Select(f => Resources.Load<LocalizationData>("Localization/Audio/" + f)).ToArray();
        dyslexicFont = new Font { name = "OpenDyslexic" };
        standardFont = new Font { name = "Arial" };

        // The holder keeps prefabs inactive and, through DontDestroyOnLoad, alive across scene
        // loads. Essentials can then hand the same prefab objects to every scene that needs them.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefabs);
        holder = prefabs.transform;

        // Order matters: items come before dialogs and the game manager, because both read items.
        // BuildBattleManager also creates forestBattle, which Forest uses later.
        BuildItems();
        BuildDialogs();
        gameManagerPrefab = BuildGameManager();
        uiScreenPrefab = BuildUIScreen();
        playerPrefab = BuildPlayer();
        audioManagerPrefab = BuildAudioManager(holder);
        battleManagerPrefab = BuildBattleManager();
        localizationManagerPrefab = BuildLocalizationManager(holder);

        // After each load, the loaded scene's name selects which builder creates its objects.
        SceneManager.sceneLoaded += (scene, mode) => BuildScene(scene.name);
    }

    private static void BuildScene(string scene)
    {
        switch (scene)
        {
            case "Splash": Splash(); break;
            case "MainMenu": MainMenuScene(); break;
            case "Intro": Intro(); break;
            case "Loading": Loading(); break;
            case "Village": Village(); break;
            case "Forest": Forest(); break;
            case "Ending": Ending(); break;
            case "Completion": Completion(); break;
            // An unknown scene name only logs an error, so that scene stays empty.
            default: Debug.LogError("No scene named " + scene); break;
        }
    }

    // ---- helpers: what a scene file would hold ----

    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // The position is set after SetParent and is a world position, so x and y are world
        // coordinates even for child objects.
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    private static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Obj(name, parent);
        // Panels start hidden, like inactive objects in a scene file.
        go.SetActive(false);
        return go;
    }

    private static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button Btn(string name, Transform parent, params UnityAction[] listeners)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        // Listeners are added in the order given, which is the order in which onClick runs them.
        foreach (UnityAction listener in listeners)
        {
            button.onClick.AddListener(listener);
        }
        return button;
    }

    private static Image Img(string name, Transform parent, float alpha = 1f)
    {
        Image image = Obj(name, parent).AddComponent<Image>();
        // The colour is always black; only alpha varies. Splash passes 0 to get a transparent fade
        // image, while the default of 1 gives an opaque one.
        image.color = new Color(0f, 0f, 0f, alpha);
        return image;
    }

    private static GameObject Trigger(string name, float x, float y)
    {
        GameObject go = Obj(name, null, x, y);
        // A 2 by 2 trigger at the scene root, used by every interactable in the rooms.
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        return go;
    }

    private static ItemButton ItemSlot(string name, Transform parent, bool pressable)
    {
        GameObject go = Obj(name, parent);
        ItemButton slot = go.AddComponent<ItemButton>();
        slot.buttonImage = Obj(name + "Icon", go.transform).AddComponent<Image>();
        slot.amountText = Label(name + "Amount", go.transform);
        Button button = go.AddComponent<Button>();
        // Only pressable slots start active and get their own Press listener. Non-pressable slots
        // start hidden, and their callers wire their own listeners.
        go.SetActive(pressable);
        if (pressable)
        {
            button.onClick.AddListener(slot.Press);
        }
        return slot;
    }

    /// <summary>
    /// Sets a field by name, private serialized ones too, as the inspector does.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        // GetField returns null for an unknown or misspelled name, and SetValue then throws. Field
        // names passed here must therefore match the component exactly.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Gives the inspector's defaults to what is left unset: UI and GameObject fields get new child
    /// objects named after the field (GameObjects start hidden), arrays are empty, strings are
    /// empty, serializable classes are new.
    /// </summary>
    private static void Fill(Component component)
    {
        // DeclaredOnly limits this to the component's own fields. Fields already set are skipped,
        // so Fill must run after all explicit assignments; anything assigned after it would
        // replace the generated children and leave them behind.
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            // Value-type fields are boxed and never null, so ints, floats, bools and enums always
            // keep whatever value they already hold.
            if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized || f.GetValue(component) != null)
            {
                continue;
            }
            Type t = f.FieldType;
            object value = null;
            if (t == typeof(GameObject))
            {
                value = Panel(f.Name, component.transform);
            }
            else if (t == typeof(Text) || t == typeof(Image) || t == typeof(Slider) || t == typeof(AudioSource))
            {
                value = Obj(f.Name, component.transform).AddComponent(t);
            }
            else if (t == typeof(Rigidbody2D) || t == typeof(SpriteRenderer))
            {
                // These components go on the object itself rather than on a child.
                value = component.gameObject.AddComponent(t);
            }
            else if (t.IsArray)
            {
                value = Array.CreateInstance(t.GetElementType(), 0);
            }
            else if (t == typeof(string))
            {
                value = "";
            }
            else if (t.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) != 0)
            {
                value = Activator.CreateInstance(t);
            }
            f.SetValue(component, value);
        }
    }

    private static Sprite MakeSprite(string name)
    {
        return new Sprite { name = name };
    }

    private static AnimationData Anim(string name)
    {
        AnimationData anim = ScriptableObject.CreateInstance<AnimationData>();
        anim.name = name;
        // Two frames named after the animation, e.g. "Fountain0" and "Fountain1".
        anim.mySprites = new[] { MakeSprite(name + "0"), MakeSprite(name + "1") };
        anim.animSpeed = 4f;
        return anim;
    }

    private static AudioClip Clip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    private static int[] Range(int start, int count)
    {
        return Enumerable.Range(start, count).ToArray();
    }

    // ---- assets ----

    private static void BuildItems()
    {
        items = new[]
        {
            MakeItem(0, "Potion", ItemData.ItemType.Consumable, 20, d => { d.myItemEffect = ItemData.ItemEffect.Recover; d.affectHP = true; d.amountToChange = 50; }),
            MakeItem(1, "Ether", ItemData.ItemType.Consumable, 30, d => { d.myItemEffect = ItemData.ItemEffect.Recover; d.affectMP = true; d.amountToChange = 20; d.myItemTarget = ItemData.ItemTarget.Caster; }),
            MakeItem(2, "Bomb", ItemData.ItemType.Consumable, 50, d => { d.myItemEffect = ItemData.ItemEffect.Damage; d.affectHP = true; d.amountToChange = 30; d.myItemTarget = ItemData.ItemTarget.AllEn; d.myItemUsability = ItemData.ItemUsability.Battle; }),
            MakeItem(3, "Sword", ItemData.ItemType.Weapon, 100, d => { d.myWeaponType = ItemData.WeaponType.Weapon; d.wpnAtk = 5; }),
            MakeItem(4, "Armour", ItemData.ItemType.Weapon, 80, d => { d.myWeaponType = ItemData.WeaponType.Armour; d.wpnDef = 4; }),
            MakeItem(5, "Key", ItemData.ItemType.Key, 0, d => { }),
        };
    }

    private static Item MakeItem(int id, string name, ItemData.ItemType type, int value, Action<ItemData> setup)
    {
        ItemData data = ScriptableObject.CreateInstance<ItemData>();
        data.name = name;
        data.itemID = id;
        // Each item gets a pair of consecutive numbers, 2 * id and 2 * id + 1. For example, Bomb
        // (id 2) gets 4 and 5, so no two items share a number.
        data.itemName = 2 * id;
        data.description = 2 * id + 1;
        data.myItemType = type;
        data.value = value;
        data.itemSprite = MakeSprite(name);
        data.myWeaponClasses = new ItemData.WeaponClass[0];
        setup(data);
        // Each item's GameObject sits under the inactive holder, so it acts as a prefab.
        GameObject go = Obj(name, holder);
        Item item = go.AddComponent<Item>();
        item.myItemData = data;
        item.mySpriteRenderer = go.AddComponent<SpriteRenderer>();
        return item;
    }

    private static DialogData Dialog(DialogData.DialogType type, params int[] lines)
    {
        DialogData dialog = ScriptableObject.CreateInstance<DialogData>();
        dialog.myType = type;
        dialog.lines = lines;
        // Both quest strings start empty. Only the person dialog and the choice dialog set one of
        // them afterwards.
        dialog.questToMark = dialog.decisionQuest = "";
        return dialog;
    }

    private static void BuildDialogs()
    {
        personDialog = Dialog(DialogData.DialogType.Person, 0, 1, 2);
        // Uses the quest name TalkToAnna and gives items[0], the Potion. The same quest name
        // appears in the quest list and gates the flower in Village.
        personDialog.shouldActivateQuest = personDialog.markComplete = personDialog.giveItem = true;
        personDialog.questToMark = "TalkToAnna";
        personDialog.myItem = items[0];
        personDialog.myInteractionSound = Clip("Sfx/interact");
        signDialog = Dialog(DialogData.DialogType.Sign, 3);
        choiceDialog = Dialog(DialogData.DialogType.Decision, 4, 5);
        choiceDialog.decisionQuest = "SolveRiddle";
        choiceDialog.decisionMessage = 6;
        choiceDialog.decisionLeftMessage = 7;
        choiceDialog.decisionRightMessage = 8;
        // Marks Right as the correct side of the SolveRiddle decision.
        choiceDialog.correctDecision = DialogData.Decision.Right;
        // The ending decision has no decisionQuest and no correctDecision of its own.
        endingDialog = Dialog(DialogData.DialogType.Decision, 20, 21, 22);
        endingDialog.decisionLeftMessage = 23;
        endingDialog.decisionRightMessage = 24;
        // Fourteen consecutive line numbers, 40 through 53.
        completionDialog = Dialog(DialogData.DialogType.Sign, Range(40, 14));
    }

    // ---- prefabs ----

    private static GameObject BuildGameManager()
    {
        GameObject go = Obj("GameManager", holder);
        GameManager manager = go.AddComponent<GameManager>();
        QuestManager quests = go.AddComponent<QuestManager>();
        // The quest names and the completion flags are parallel arrays of length three, so index 1
        // is always SolveRiddle.
        quests.questMarkerNames = new[] { "TalkToAnna", "SolveRiddle", "DefeatWolves" };
        quests.questMarkerComplete = new bool[3];
        // Party members 0 and 1 are positions in playerStats.
        manager.partyMember = new[] { 0, 1 };
        manager.availablePartyMember = new[] { 0, 1 };
        manager.playerStats = new[] { Stats(go, "Natan", 0, 100, 20, 10, 5), Stats(go, "Lia", 1, 80, 40, 7, 4) };
        manager.referenceItems = items;
        // Each inventory kind has ten slots, in parallel id and count arrays. An id of -1 with a
        // count of 0 marks an empty slot. The start holds two Potions, one Ether and one Bomb;
        // Sword and Armour as equipment; and the Key.
        manager.itemsHeld = new[] { 0, 1, 2, -1, -1, -1, -1, -1, -1, -1 };
        manager.numberOfItems = new[] { 2, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        manager.equipsHeld = new[] { 3, 4, -1, -1, -1, -1, -1, -1, -1, -1 };
        manager.numberOfEquips = new[] { 1, 1, 0, 0, 0, 0, 0, 0, 0, 0 };
        manager.keysHeld = new[] { 5, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        manager.numberOfKeys = new[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        manager.currentGold = 100;
        // Two rooms, matching the map IDs 0 and 1 that Village and Forest pass to Room.
        manager.numberOfRooms = 2;
        // Fill runs last, so it only fills the GameManager fields not assigned above.
        Fill(manager);
        return go;
    }

    private static CharStats Stats(GameObject parent, string name, int id, int hp, int mp, int atk, int def)
    {
        CharStats stats = Obj(name, parent.transform).AddComponent<CharStats>();
        // charName holds the numeric id, not the string name, which only names the GameObject.
        stats.charName = id;
        stats.ID = id;
        // Eleven thresholds, level * 100: 0, 100, 200, ..., 1000.
        stats.maxExp = Enumerable.Range(0, 11).Select(level => level * 100).ToArray();
        // Characters start with current HP and MP equal to their maximums.
        stats.currentHp = stats.maxHp = hp;
        stats.currentMp = stats.maxMp = mp;
        stats.atk = atk;
        stats.def = def;
        stats.matk = stats.mdef = stats.spd = 5;
        stats.charImage = MakeSprite(name);
        return stats;
    }

    private static GameObject BuildUIScreen()
    {
        GameObject ui = Obj("UIScreen", holder);
        Transform root = ui.transform;

        UIFade fade = ui.AddComponent<UIFade>();
        // The fade image starts opaque black at the default alpha of 1.
        fade.myFadeScreen = Img("FadeScreen", root);
        fade.fadeSpeed = 2f;

        DialogManager dialog = ui.AddComponent<DialogManager>();
        // The dialog box starts hidden. Its name box and text are active children, so they show
        // whenever the box does.
        dialog.dialogBox = Panel("DialogBox", root);
        dialog.dialogText = Label("DialogText", dialog.dialogBox.transform);
        dialog.nameBox = Obj("NameBox", dialog.dialogBox.transform);
        dialog.nameText = Label("NameText", dialog.nameBox.transform);

        BuildGameMenu(ui.AddComponent<GameMenu>());
        BuildAccessibilityUI(ui.AddComponent<AccessibilityUI>());
        BuildShop(ui.AddComponent<Shop>());

        BattleReward reward = ui.AddComponent<BattleReward>();
        reward.rewardScreen = Panel("RewardScreen", root);
        reward.expTxt = Label("RewardExp", reward.rewardScreen.transform);
        reward.itemTxt = Label("RewardItems", reward.rewardScreen.transform);
        reward.newExp = Clip("Sfx/reward_exp");
        reward.newLevel = Clip("Sfx/reward_level");
        reward.newItem = Clip("Sfx/reward_item");
        reward.closeReward = Clip("Sfx/reward_close");
        Fill(reward);

        MobileInput mobile = ui.AddComponent<MobileInput>();
        // The joystick lives on the UIScreen prefab, so Host's touch command finds it only once
        // that prefab is active in a scene.
        mobile.myJoystick = Obj("Joystick", root).AddComponent<Joystick>();
        mobile.myActionButton = Btn("ActionButton", root, mobile.ActionButton);
        mobile.myActionButtonTxt = Label("ActionButtonText", mobile.myActionButton.transform);
        return ui;
    }

    private static void BuildGameMenu(GameMenu menu)
    {
        menu.myMenu = Panel("Menu", menu.transform);
        Transform m = menu.myMenu.transform;
        Set(menu, "myCursor", Obj("MenuCursor", m));
        // ItemsButton has two listeners, run in order: ToggleWindow(0), then GoToItemMenu.
        Set(menu, "idleButtons", new[]
        {
            Btn("ItemsButton", m, () => menu.ToggleWindow(0), menu.GoToItemMenu),
            Btn("StatusButton", m, () => menu.OpenCharSelectionWindow("status")),
            Btn("PartyButton", m, () => menu.OpenCharSelectionWindow("party")),
            Btn("SaveButton", m, menu.SaveGame),
            Btn("QuitButton", m, menu.QuitGame),
        });
        Set(menu, "invTabButtons", new[] { Btn("ItemTab", m, menu.GoToItemMenu), Btn("EquipTab", m, menu.GoToEquipMenu), Btn("KeyTab", m, menu.GoToKeyMenu) });
        // Index 0 is the item window and index 1 is the status window; the ToggleWindow(0) above
        // opens ItemWindow, and the status labels below go into windows[1].
        menu.windows = new[] { Panel("ItemWindow", m), Panel("StatusWindow", m) };
        // These ten slots are not pressable, so they start hidden and have no Press listener.
        menu.itemButtons = Range(0, 10).Select(i => ItemSlot("Item" + i, m, false)).ToArray();
        // A consumable's button, the only one A presses, opens the character list and the action
        // panel with Discard; every tab's grid hides that panel again.
        menu.actionPanel = Panel("ActionPanel", m);
        foreach (ItemButton slot in menu.itemButtons)
        {
            slot.GetComponent<Button>().onClick.AddListener(menu.OpenItemCharChoice);
            slot.GetComponent<Button>().onClick.AddListener(() => menu.actionPanel.SetActive(true));
        }
        menu.infoPanel = Panel("InfoPanel", m);
        menu.activeItemName = Label("ItemName", menu.infoPanel.transform);
        menu.activeItemDescription = Label("ItemDescription", menu.infoPanel.transform);
        menu.activeItemAmount = Label("ItemAmount", menu.infoPanel.transform);
        // The Discard button is inside the action panel, so it only appears after a slot has
        // opened that panel.
        Btn("DiscardButton", menu.actionPanel.transform, menu.DiscardItem);

        GameObject choice = Panel("CharChoice", m);
        Set(menu, "itemCharChoice", choice);
        // Select passes each index into its own lambda, so row 0 calls UseItem(0) and row 1 calls
        // UseItem(1).
        Button[] rows = Range(0, 2).Select(i => Btn("UseOn" + i, choice.transform, () => menu.UseItem(i))).ToArray();
        Set(menu, "invCharButtons", rows);
        // The name, HP and MP labels line up index by index with the two rows.
        Set(menu, "itemCharChoiceNames", rows.Select((r, i) => Label("UseOnName" + i, r.transform)).ToArray());
        Set(menu, "itemCharChoiceHps", rows.Select((r, i) => Label("UseOnHp" + i, r.transform)).ToArray());
        Set(menu, "itemCharChoiceMps", rows.Select((r, i) => Label("UseOnMp" + i, r.transform)).ToArray());
        // The character buttons get no listeners here.
        Set(menu, "characterButtons", Range(0, 2).Select(i => Btn("Character" + i, m)).ToArray());

        // Two info blocks, one per party position. Every text, slider and image array below runs
        // parallel to them.
        menu.charInfo = Range(0, 2).Select(i => Obj("CharInfo" + i, m)).ToArray();
        menu.nameText = menu.charInfo.Select((c, i) => Label("CharName" + i, c.transform)).ToArray();
        menu.hpText = menu.charInfo.Select((c, i) => Label("CharHp" + i, c.transform)).ToArray();
        menu.mpText = menu.charInfo.Select((c, i) => Label("CharMp" + i, c.transform)).ToArray();
        menu.levelText = menu.charInfo.Select((c, i) => Label("CharLevel" + i, c.transform)).ToArray();
        menu.expText = menu.charInfo.Select((c, i) => Label("CharExp" + i, c.transform)).ToArray();
        menu.expSlider = menu.charInfo.Select(c => Obj("ExpSlider", c.transform).AddComponent<Slider>()).ToArray();
        menu.charImage = menu.charInfo.Select(c => Obj("CharImage", c.transform).AddComponent<Image>()).ToArray();

        Transform status = menu.windows[1].transform;
        // Each label is named after its field, so the screen dump shows lines such as "statusHp:
        // ...".
        foreach (string field in new[] { "statusName", "statusHp", "statusMp", "statusAtk", "statusDef", "statusMatk", "statusMdef", "statusSpd", "statusWpnEquipped", "statusHlmEquipped", "statusArmEquipped", "statusBtEquipped", "statusAccEquipped", "statusExp" })
        {
            Set(menu, field, Label(field, status));
        }
        menu.statusImage = Obj("StatusImage", status).AddComponent<Image>();
        menu.goldText = Label("Gold", m);
        // This button belongs to the GameMenu object, not to the menu panel, so hiding myMenu does
        // not hide it. It starts inactive.
        menu.myMenuButton = Btn("MenuButton", menu.transform, menu.OpenMenu).gameObject;
        menu.myMenuButton.SetActive(false);
        menu.mainMenuScene = "MainMenu";
        Fill(menu);
    }

    private static void BuildAccessibilityUI(AccessibilityUI acc)
    {
        acc.accessibleMenu = Panel("AccessibleMenu", acc.transform);
        Transform m = acc.accessibleMenu.transform;
        acc.nameTxt = Label("AccName", m);
        acc.hpTxt = Label("AccHp", m);
        acc.levelTxt = Label("AccLevel", m);
        acc.expTxt = Label("AccExp", m);
        acc.potionTxt = Label("AccPotion", m);
        acc.completionTxt = Label("AccCompletion", m);
        acc.hpSlider = Obj("AccHpSlider", m).AddComponent<Slider>();
        acc.expSlider = Obj("AccExpSlider", m).AddComponent<Slider>();
        acc.completionImage = Obj("AccCompletionImage", m).AddComponent<Image>();
        // The hotspot and teleport panels sit directly under the UIScreen, outside the accessible
        // menu, so they can be shown while that menu is closed.
        acc.accessibilityPanel = Panel("HotspotPanel", acc.transform);
        acc.accessibilityText = Label("HotspotText", acc.accessibilityPanel.transform);
        acc.teleportPanel = Panel("TeleportPanel", acc.transform);
        acc.teleportText = Label("TeleportText", acc.teleportPanel.transform);
        acc.inventoryPanel = Panel("AccInventory", m);
        Transform inv = acc.inventoryPanel.transform;
        acc.itemButtons = Range(0, 10).Select(i => ItemSlot("AccItem" + i, inv, false)).ToArray();
        acc.myCursor = Obj("AccCursor", inv);
        acc.infoPanel = Panel("AccInfo", inv);
        acc.activeItemName = Label("AccItemName", acc.infoPanel.transform);
        acc.activeItemDescription = Label("AccItemDescription", acc.infoPanel.transform);
        acc.activeItemAmount = Label("AccItemAmount", acc.infoPanel.transform);
        // The ranges follow one another without overlap: 12–15, 16–19, 20–30, then 31 and 32.
        acc.menuClipID = Range(12, 4);
        acc.inventoryClipID = Range(16, 4);
        acc.levelClipID = Range(20, 11);
        acc.nullItemClipID = 31;
        acc.menuExitID = 32;
        Fill(acc);
    }

    private static void BuildShop(Shop shop)
    {
        shop.shopMenu = Panel("ShopMenu", shop.transform);
        Transform m = shop.shopMenu.transform;
        Btn("BuyTab", m, shop.OpenBuyMenu);
        Btn("SellTab", m, shop.OpenSellMenu);
        Btn("CloseShop", m, shop.CloseShop);
        shop.goldText = Label("ShopGold", m);
        shop.noticeText = Label("ShopNotice", m);

        // The buy window starts active while the sell window starts hidden; both sit inside the
        // hidden shop menu.
        shop.buyWindow = Obj("BuyWindow", m);
        // Five pressable buy slots, one for each entry of ShopKeeper.itemsForSale in Village.
        shop.buyItemButtons = Range(0, 5).Select(i => ItemSlot("BuyItem" + i, shop.buyWindow.transform, true)).ToArray();
        shop.buyInfoPanel = Panel("BuyInfo", shop.buyWindow.transform);
        shop.buyItemName = Label("BuyItemName", shop.buyInfoPanel.transform);
        shop.buyItemDescription = Label("BuyItemDescription", shop.buyInfoPanel.transform);
        shop.buyItemValue = Label("BuyItemValue", shop.buyInfoPanel.transform);
        shop.buyActionPanel = Panel("BuyAction", shop.buyWindow.transform);
        Btn("BuyButton", shop.buyActionPanel.transform, shop.BuyItem);

        shop.sellWindow = Panel("SellWindow", m);
        // Ten sell slots, one per inventory slot.
        shop.sellItemButtons = Range(0, 10).Select(i => ItemSlot("SellItem" + i, shop.sellWindow.transform, true)).ToArray();
        shop.sellInfoPanel = Panel("SellInfo", shop.sellWindow.transform);
        shop.sellItemName = Label("SellItemName", shop.sellInfoPanel.transform);
        shop.sellItemDescription = Label("SellItemDescription", shop.sellInfoPanel.transform);
        shop.sellItemValue = Label("SellItemValue", shop.sellInfoPanel.transform);
        shop.sellActionPanel = Panel("SellAction", shop.sellWindow.transform);
        Btn("SellButton", shop.sellActionPanel.transform, shop.SellItem);
        Fill(shop);
    }

    private static GameObject BuildPlayer()
    {
        GameObject go = Obj("Player", holder);
        // The Player tag is set on the prefab, so every spawned copy carries it.
        go.tag = "Player";
        PlayerController player = go.AddComponent<PlayerController>();
        Set(player, "moveSpeed", 5f);
        // Every private AnimationData field declared on PlayerController gets a two-frame
        // animation named after the field.
        foreach (FieldInfo f in typeof(PlayerController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.FieldType == typeof(AnimationData)))
        {
            f.SetValue(player, Anim(f.Name));
        }
        // A solid, non-trigger collider, which the room triggers can overlap.
        go.AddComponent<BoxCollider2D>();
        Fill(player);
        return go;
    }

    private static GameObject BuildAudioManager(Transform parent)
    {
        GameObject go = Obj("AudioManager", parent);
        AudioManager manager = go.AddComponent<AudioManager>();
        // Instruction clip IDs 0 through 7.
        manager.instructionSfxID = Range(0, 8);
        Fill(manager);
        return go;
    }

    /// <summary>
    /// Used twice: once as a prefab under the holder, and once in MainMenu with a null parent as a
    /// live scene object.
    /// </summary>
    private static GameObject BuildLocalizationManager(Transform parent)
    {
        GameObject go = Obj("LocalizationManager", parent);
        LocalizationManager manager = go.AddComponent<LocalizationManager>();
        // Clone makes a separate array, so replacing entries in the manager's array never changes
        // World.ita.
        manager.localizationData = (LocalizationData[])ita.Clone();
        manager.audioData = audio;
        manager.path = "ITA/";
        return go;
    }

    private static BattleChar Battler(string name, bool isPlayer, int hp, int atk, int def, params string[] moves)
    {
        BattleChar battler = Obj(name, holder).AddComponent<BattleChar>();
        battler.isPlayer = isPlayer;
        battler.charName = name;
        battler.currentHp = battler.maxHp = hp;
        battler.atk = atk;
        battler.def = def;
        battler.movesAvailable = moves;
        return battler;
    }

    private static BattleMove Move(string name, int power, int cost, AttackVFX vfx)
    {
        BattleMove move = ScriptableObject.CreateInstance<BattleMove>();
        move.moveName = name;
        move.movePower = power;
        move.moveCost = cost;
        move.myVfx = vfx;
        return move;
    }

    private static GameObject BuildBattleManager()
    {
        GameObject go = Obj("BattleManager", holder);
        Transform root = go.transform;
        BattleManager battle = go.AddComponent<BattleManager>();

        battle.battleScene = Panel("BattleScene", root);
        Transform scene = battle.battleScene.transform;
        battle.battleBackground = Obj("BattleBackground", scene).AddComponent<Image>();
        // Players stand at x -4 and enemies at x 4, each at heights 0 and 2.
        battle.playerPositions = Range(0, 2).Select(i => Obj("PlayerPosition" + i, scene, -4f, i * 2f).transform).ToArray();
        battle.enemyPositions = Range(0, 2).Select(i => Obj("EnemyPosition" + i, scene, 4f, i * 2f).transform).ToArray();
        battle.playerPrefabs = new[] { Battler("NatanBattler", true, 0, 0, 0, "Slash", "Fire"), Battler("LiaBattler", true, 0, 0, 0, "Slash", "Fire") };

        battle.uiButtonsHolder = Panel("BattleActions", scene);
        Btn("AttackButton", battle.uiButtonsHolder.transform, battle.Attack);
        Btn("MagicButton", battle.uiButtonsHolder.transform, battle.OpenMagic);
        Btn("ItemsButton", battle.uiButtonsHolder.transform, battle.OpenItems);
        battle.magicMenu = Panel("MagicMenu", scene);
        battle.magicButtons = Range(0, 2).Select(i =>
        {
            BattleMagicSelect spell = Obj("Spell" + i, battle.magicMenu.transform).AddComponent<BattleMagicSelect>();
            spell.gameObject.AddComponent<Button>().onClick.AddListener(spell.Press);
            spell.nameText = Label("SpellName" + i, spell.transform);
            spell.costText = Label("SpellCost" + i, spell.transform);
            return spell;
        }).ToArray();
        battle.itemMenu = Panel("BattleItemMenu", scene);
        // Ten battle item slots, pressable, so each one is active and calls its own Press.
        battle.itemButtons = Range(0, 10).Select(i => ItemSlot("BattleItem" + i, battle.itemMenu.transform, true)).ToArray();
        battle.targetMenu = Panel("TargetMenu", scene);
        battle.targetButtons = Range(0, 3).Select(i =>
        {
            BattleTargetButton target = Obj("Target" + i, battle.targetMenu.transform).AddComponent<BattleTargetButton>();
            target.gameObject.AddComponent<Button>().onClick.AddListener(target.Press);
            target.targetName = Label("TargetName" + i, target.transform);
            return target;
        }).ToArray();
        // The back button starts hidden.
        battle.backButton = Btn("BackButton", scene, battle.Back).gameObject;
        battle.backButton.SetActive(false);
        battle.playerName = Range(0, 2).Select(i => Label("BattlerName" + i, scene)).ToArray();
        battle.playerHp = Range(0, 2).Select(i => Label("BattlerHp" + i, scene)).ToArray();
        battle.playerMp = Range(0, 2).Select(i => Label("BattlerMp" + i, scene)).ToArray();
        // The notice is an inactive panel child with its own text and an awakeTime of 2.
        battle.battleNotice = Panel("BattleNotice", root).AddComponent<BattleNotification>();
        battle.battleNotice.myText = Label("BattleNoticeText", battle.battleNotice.transform);
        battle.battleNotice.awakeTime = 2f;

        // One shared VFX object, under the holder, serves all three moves.
        AttackVFX vfx = Obj("HitVfx", holder).AddComponent<AttackVFX>();
        vfx.vfxLength = 0.5f;
        vfx.sfx = Clip("Sfx/hit");
        // The move names match the strings in the battlers' movesAvailable: Slash, Fire and Bite.
        battle.movesList = new[] { Move("Slash", 10, 0, vfx), Move("Fire", 20, 5, vfx), Move("Bite", 8, 0, vfx) };
        battle.myDamageNumber = Obj("DamageNumber", holder).AddComponent<DamageNumber>();
        battle.myDamageNumber.damageText = Label("DamageText", battle.myDamageNumber.transform);
        battle.playerHighlight = Obj("Highlight", holder);
        battle.playerHighlight.AddComponent<DestroyOverLifetime>().lifetime = 0.5f;
        Fill(battle);

        forestBattle = ScriptableObject.CreateInstance<BattleData>();
        forestBattle.background = MakeSprite("ForestBattle");
        // One possible battle with two enemies, matching the two enemy positions.
        forestBattle.potentialBattles = new[] { new BattleType { enemies = new[] { Battler("Wolf", false, 30, 8, 5, "Bite"), Battler("Bat", false, 20, 6, 4, "Bite") } } };
        return go;
    }

    // ---- scenes ----

    private static void Splash()
    {
        // After 1 second the intro loads MainMenu. Its fade image starts transparent (alpha 0).
        LorlevelIntro intro = Obj("Splash").AddComponent<LorlevelIntro>();
        intro.seconds = 1f;
        intro.sceneToLoad = "MainMenu";
        intro.myFadeScreen = Img("SplashFade", intro.transform, 0f);
        Label("SplashTitle", intro.transform, "Splash");
    }

    private static void MainMenuScene()
    {
        // The main menu builds its own settings, localization and audio managers as scene-root
        // objects. It does not use Essentials, so none of the prefabs are loaded here.
        SettingsManager settings = Obj("SettingsManager").AddComponent<SettingsManager>();
        settings.itaLocData = ita;
        settings.engLocData = eng;
        settings.dyslexicFont = dyslexicFont;
        settings.standardFont = standardFont;
        BuildLocalizationManager(null);
        BuildAudioManager(null);

        MainMenu menu = Obj("MainMenu").AddComponent<MainMenu>();
        Transform m = menu.transform;
        menu.newGameScene = "Intro";
        menu.loadingScene = "Loading";
        menu.menuButtons = new[] { Btn("ContinueButton", m, menu.Continue), Btn("NewGameButton", m, menu.NewGame), Btn("CreditsButton", m, menu.Credits), Btn("ExitButton", m, menu.Exit) };
        // The Continue button is menu button 0, and the glow is added to menu button 1, New Game.
        menu.continueButton = menu.menuButtons[0].gameObject;
        ButtonAnimator glow = menu.menuButtons[1].gameObject.AddComponent<ButtonAnimator>();
        Set(glow, "myImage", glow.gameObject.AddComponent<Image>());
        Set(glow, "myAnimationData", Anim("NewGameGlow"));
        menu.continueTxt = Label("ContinueText", menu.menuButtons[0].transform);
        menu.newgameTxt = Label("NewGameText", menu.menuButtons[1].transform);
        menu.creditsTxt = Label("CreditsText", menu.menuButtons[2].transform);
        menu.exitTxt = Label("ExitText", menu.menuButtons[3].transform);
        menu.audioTxt = Label("AudioText", Btn("AudioButton", m, menu.AudioGame).transform);
        menu.videoTxt = Label("VideoText", Btn("VideoButton", m, menu.VideoGame).transform);
        menu.readTxt = Label("ReadingText", Btn("ReadingButton", m, menu.ReadingGame).transform);
        menu.diffTxt = Label("DifficultyText", Btn("DifficultyButton", m, menu.Difficulty).transform);
        Label("LanguageText", Btn("LanguageButton", m, menu.ChangeLanguage).transform, "Italiano / English");
        menu.myCursor = Obj("MenuCursor", m);
        menu.myCreditsPanel = Panel("CreditsPanel", m);
        Label("CreditsPanelText", menu.myCreditsPanel.transform, "Credits");
        // Clip ID ranges: 0–1, 2–7 and 8–12.
        menu.myStartClipID = Range(0, 2);
        menu.myAudioMenuClipID = Range(2, 6);
        menu.myDifficultyClipID = Range(8, 5);
        Set(menu, "myCreditsClip", Clip("Sfx/credits"));
        Fill(menu);
    }

    private static void Intro()
    {
        IntroScene intro = Obj("Intro").AddComponent<IntroScene>();
        Set(intro, "firstRoom", "Village");
        Set(intro, "myIntroText", Label("IntroText", intro.transform));
        Set(intro, "myFadeImage", Img("IntroFade", intro.transform));
        // Intro clip IDs 13 through 19.
        intro.myIntroID = Range(13, 7);
        Fill(intro);
    }

    private static void Essentials()
    {
        // Only Loading, Village and Forest call Essentials. Splash, MainMenu, Intro, Ending and
        // Completion run without the game-manager, player and UI prefabs.
        EssentialsLoader loader = Obj("EssentialsLoader").AddComponent<EssentialsLoader>();
        loader.gameManager = gameManagerPrefab;
        loader.UIScreen = uiScreenPrefab;
        loader.player = playerPrefab;
        loader.audioManager = audioManagerPrefab;
        loader.battleManager = battleManagerPrefab;
        loader.localizationManager = localizationManagerPrefab;
    }

    private static void Loading()
    {
        Essentials();
        Obj("Loading").AddComponent<LoadingScene>().waitToLoad = 1f;
    }

    private static Hotspot Spot(int id, GameObject place, Hotspot.HospotAction action)
    {
        // Every hotspot points Up and uses a vertical offset of -1.
        return new Hotspot { myID = id, myHotspot = place, myAmountY = -1f, myIstruction = action, myDirection = Hotspot.HotspotDir.Up };
    }

    private static void Room(HotspotManager hotspots, int mapID, string music, params Hotspot[] spots)
    {
        // The starting point reuses the room's map ID as its id and the HotspotManager's own
        // object as its position.
        hotspots.startingPoint = new Hotspot { myID = mapID, myHotspot = hotspots.gameObject, myDirection = Hotspot.HotspotDir.Down };
        hotspots.myHotspots = spots;
        RoomSettings room = Obj("Room").AddComponent<RoomSettings>();
        // Both rooms share bounds from -10 to 10 on each axis.
        room.bottomLeft = new Vector3(-10f, -10f, 0f);
        room.topRight = new Vector3(10f, 10f, 0f);
        room.musicToPlay = Clip("Music/" + music);
    }

    private static GameObject Talker(string name, float x, float y, DialogData dialog)
    {
        GameObject go = Trigger(name, x, y);
        // myDialogData is private, so it goes through Set, and the name must match exactly.
        Set(go.AddComponent<DialogActivator>(), "myDialogData", dialog);
        return go;
    }

    private static AreaExit Exit(string name, float x, string areaToLoad, string entranceName, float entranceX, int room, int line)
    {
        AreaExit exit = Trigger(name, x, 0f).AddComponent<AreaExit>();
        exit.areaToLoad = areaToLoad;
        // Both exits use the same transition name.
        exit.areaTransitionName = "VillageForest";
        exit.myClip = Clip("Sfx/interact");
        // The entrance is a separate object in the same scene, placed inside the exit. For
        // example, Village's exit is at x 8 and its entrance at x 6.
        exit.myEntrance = Obj(entranceName, null, entranceX, 0f).AddComponent<AreaEntrance>();
        exit.myTeleportData = ScriptableObject.CreateInstance<TeleportData>();
        exit.myTeleportData.roomToCheck = room;
        exit.myTeleportData.lineID = line;
        return exit;
    }

    private static void Village()
    {
        Essentials();
        HotspotManager hotspots = Obj("Hotspots").AddComponent<HotspotManager>();
        GameObject anna = Talker("Anna", 3f, 0f, personDialog);
        GameObject sign = Talker("Sign", -3f, 0f, signDialog);
        GameObject sage = Talker("Sage", 0f, 3f, choiceDialog);

        // The ground pickup reuses the Potion's ItemData but is a new object in the scene, not a
        // copy of the prefab.
        GameObject potion = Trigger("PotionOnGround", 0f, -3f);
        potion.AddComponent<PickupItem>();
        Item item = potion.AddComponent<Item>();
        item.myItemData = items[0].myItemData;
        item.mySpriteRenderer = potion.AddComponent<SpriteRenderer>();

        GameObject save = Trigger("SavePoint", -3f, -3f);
        Set(save.AddComponent<SavePoint>(), "saveSound", Clip("Sfx/save"));
        GameObject shop = Trigger("Shopkeeper", 3f, 3f);
        // For sale: Potion, Ether, Bomb and Sword, with the fifth slot empty (-1).
        shop.AddComponent<ShopKeeper>().itemsForSale = new[] { 0, 1, 2, 3, -1 };
        AreaExit exit = Exit("ExitToForest", 8f, "Forest", "EntranceFromForest", 6f, 1, 2);

        // Village hotspots use ids 2–8 and Forest uses 9–10, so no id repeats between the rooms.
        Room(hotspots, 0, "village", Spot(2, anna, Hotspot.HospotAction.Parlare), Spot(3, sign, Hotspot.HospotAction.Leggere),
            Spot(4, sage, Hotspot.HospotAction.Parlare), Spot(5, potion, Hotspot.HospotAction.Esaminare), Spot(6, save, Hotspot.HospotAction.Salvare),
            Spot(7, shop, Hotspot.HospotAction.Parlare), Spot(8, exit.gameObject, Hotspot.HospotAction.Uscire));

        QuestObjectActivator flower = Obj("Flower", null, -3f, 3f).AddComponent<QuestObjectActivator>();
        // The bloom is a child carrying the "*" label. It is tied to TalkToAnna, which the person
        // dialog marks.
        flower.objectToActivate = Obj("FlowerBloom", flower.transform, -3f, 3f);
        flower.questToCheck = "TalkToAnna";
        Label("FlowerText", flower.objectToActivate.transform, "*");

        TextLocalized label = Obj("VillageName").AddComponent<TextLocalized>();
        label.myText = label.gameObject.AddComponent<Text>();
        Set(label, "myFile", LocalizationFilesCode.maps);

        MapAnimator fountain = Obj("Fountain", null, -6f, 0f).AddComponent<MapAnimator>();
        Set(fountain, "mySpriteRenderer", fountain.gameObject.AddComponent<SpriteRenderer>());
        Set(fountain, "myAnimationData", Anim("Fountain"));
        Obj("Debug").AddComponent<DebugManager>();
    }

    private static void Forest()
    {
        Essentials();
        HotspotManager hotspots = Obj("Hotspots").AddComponent<HotspotManager>();
        AreaExit exit = Exit("ExitToVillage", -8f, "Village", "EntranceFromVillage", -6f, 0, 3);

        BattleStarter wolves = Trigger("Wolves", 4f, 0f).AddComponent<BattleStarter>();
        wolves.myBattleData = forestBattle;
        wolves.rewardItems = new System.Collections.Generic.List<int> { 0 };
        wolves.rewardExp = 150;
        // Winning gives item id 0 (Potion) and 150 exp, marks DefeatWolves, and removes the
        // hotspot.
        wolves.markQuestComplete = wolves.removeHotspotAfterBattle = true;
        wolves.questToMark = "DefeatWolves";
        Room(hotspots, 1, "forest", Spot(9, exit.gameObject, Hotspot.HospotAction.Uscire), Spot(10, wolves.gameObject, Hotspot.HospotAction.Esaminare));

        Teleporter portal = Obj("Portal", null, 8f, 8f).AddComponent<Teleporter>();
        portal.areaToLoad = "Ending";
        portal.cutscene = true;
        // The portal to Ending checks the same DefeatWolves quest that the wolf battle marks.
        portal.questToCheck = "DefeatWolves";
    }

    private static void Ending()
    {
        // The closing scenes chain in order: Ending goes to Completion, and Completion goes back
        // to MainMenu.
        EndingScene ending = Obj("Ending").AddComponent<EndingScene>();
        ending.myDialogData = endingDialog;
        Set(ending, "nextRoom", "Completion");
        Set(ending, "myText", Label("EndingText", ending.transform));
        Set(ending, "myFadeImage", Img("EndingFade", ending.transform));
    }

    private static void Completion()
    {
        CompletionScreen completion = Obj("Completion").AddComponent<CompletionScreen>();
        completion.nextRoom = "MainMenu";
        completion.myDialogData = completionDialog;
        completion.myText = Label("CompletionText", completion.transform);
    }
}
