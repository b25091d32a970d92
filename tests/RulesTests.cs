/*
 * Checks the rules the jobs rely on. Each test starts from Boot or NewGame through Play, then
 * calls the managers directly (QuestManager, CharStats, the GameManager's inventory, Shop,
 * BattleReward, AccessibilityUI) or feeds timed input. The assertions read fields, the log and the
 * clips heard, so they pin exact values: stats after level-ups, slot layouts, gold, texts and turn
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, played in the world the host builds.
/// </summary>
public class RulesTests : Play
{
    /// <summary>
    /// An unknown name leaves all three quest flags false, gives false from CheckIfComplete and
    /// logs one error naming it.
    /// </summary>
    [Fact]
    public void UnknownQuestNamesChangeNothing()
    {
        NewGame();
        QuestManager quests = QuestManager.instance;
        quests.MarkQuestComplete("NoSuchQuest");
        Assert.False(quests.CheckIfComplete("NoSuchQuest"));
        Assert.Equal(new[] { false, false, false }, quests.questMarkerComplete);
        Assert.Contains("Error: Quest NoSuchQuest does not exist!", logged);
    }

    /// <summary>
    /// The save holds TalkToAnna as done. The in-memory changes that follow, TalkToAnna undone and
    /// SolveRiddle done, are overwritten by LoadQuestData. Loading also refreshes the quest object
    /// tied to TalkToAnna.
    /// </summary>
    [Fact]
    public void QuestsAreSavedAndLoadedByName()
    {
        NewGame();
        QuestManager quests = QuestManager.instance;
        quests.MarkQuestComplete("TalkToAnna");
        quests.SaveQuestData();
        quests.MarkQuestIncomplete("TalkToAnna");
        quests.MarkQuestComplete("SolveRiddle");
        quests.LoadQuestData();
        Assert.Equal(new[] { true, false, false }, quests.questMarkerComplete);
        Assert.True(Find<QuestObjectActivator>().objectToActivate.activeSelf);
    }

    /// <summary>
    /// Natan at level 1 with 1 HP gains 150. 100 of it buys level 2 and 50 carries over, max HP
    /// rises from 100 to 110, and HP refills to the new maximum. 550 more on top of those 50 make
    /// 600, enough for two further levels with 100 left. A huge gain stops at level 10, where
    /// experience is held at 0 even after a further 5.
    /// </summary>
    [Fact]
    public void AddExpLevelsUpCarriesTheRestOverAndStopsAtMaxLevel()
    {
        NewGame();
        CharStats natan = Game.playerStats[0];
        natan.currentHp = 1;
        natan.AddExp(150);
        Assert.Equal((2, 50, 110, 110, 25, 12, 7), (natan.playerLevel, natan.currentExp, natan.maxHp, natan.currentHp, natan.maxMp, natan.atk, natan.def));
        natan.AddExp(550);
        Assert.Equal((4, 100), (natan.playerLevel, natan.currentExp));
        natan.AddExp(100000);
        natan.AddExp(5);
        Assert.Equal((10, 0), (natan.playerLevel, natan.currentExp));
    }

    /// <summary>
    /// 10 experience cannot lift a level 1 Natan past the 100 that level 2 needs, so in 3.5 seconds
    /// of reward speech no level-up clip is heard.
    /// </summary>
    [Fact]
    public void TheRewardSpeaksNoLevelUpWhenNoneHappened()
    {
        NewGame();
        BattleReward.instance.OpenRewardScreen(new List<int>(), 10);
        Do("wait 3.5");
        Assert.DoesNotContain("Sfx/reward_level", heard);
    }

    /// <summary>
    /// VideoButton, ReadingButton and DifficultyButton leave audio off, video and reading on, and
    /// difficulty at 4, one step above the default. After a fresh Boot the SettingsManager reads
    /// these back. Entering the village hands them to the GameManager, which loads the dyslexia
    /// font, and the SettingsManager is gone.
    /// </summary>
    [Fact]
    public void StoredSettingsAreReadBackAndHandedToTheGameManager()
    {
        Boot();
        Do("wait 2.5", "click VideoButton", "click ReadingButton", "click DifficultyButton");
        Boot();
        Do("wait 2.5");
        SettingsManager settings = Find<SettingsManager>();
        Assert.Equal((false, true, true, 4), (settings.audioAccessibility, settings.videoAccessibility, settings.readingAccessibility, settings.difficulty));
        Do("press A", "wait 1.5", "press A", "wait 1.5");
        Assert.Equal((false, true, true, 4), (Game.audioAccessibility, Game.videoAccessibility, Game.readingAccessibility, Game.difficulty));
        Assert.Equal("OpenDyslexic", Game.dyslexicFont.name);
        Assert.True(Find<SettingsManager>() == null);
    }

    /// <summary>
    /// With 10 gold a potion cannot be bought: a notice shows, and both gold and count stay as they
    /// were. Buy slot 4 is empty, so clicking it clears the selection and the name. Etere sells for
    /// 15 (10 to 25 gold), and selling the only one removes id 1 and clears the sell selection and
    /// its name.
    /// </summary>
    [Fact]
    public void ShopRefusesTooLittleGoldAndEmptySlotsAndLastSalesClearTheSelection()
    {
        NewGame();
        Game.currentGold = 10;
        Walk(1, 1, 0.5);
        Do("press A", "click BuyItem0", "click BuyButton");
        Assert.Equal("Not enough gold!", TextOf("ShopNotice"));
        Assert.Equal((10, 2), (Game.currentGold, Game.numberOfItems[0]));
        Do("click BuyItem4");
        Assert.Null(Shop.instance.selectedItem);
        Assert.Null(TextOf("BuyItemName"));
        Do("click SellTab", "click SellItem1", "click SellButton");
        Assert.Equal(25, Game.currentGold);
        Assert.DoesNotContain(1, Game.itemsHeld);
        Assert.Null(Shop.instance.selectedItem);
        Assert.Null(TextOf("SellItemName"));
    }

    /// <summary>
    /// AddItem(1) stacks Etere on its own slot, 1 to 2. Removing both potions frees slot 0 without
    /// shifting the others. AddItem(2) stacks onto the bomb and leaves the bag compacted as [1, 2,
    /// -1] with counts [2, 2, 0]. RemoveItem(5) takes the only key, leaving key slot 0 at -1. Once
    /// every slot holds Etere, a potion finds no room and is not added.
    /// </summary>
    [Fact]
    public void InventoryStacksTakesTheFirstFreeSlotSortsAndDropsWhenFull()
    {
        NewGame();
        Game.AddItem(1);
        Assert.Equal(2, Game.numberOfItems[1]);
        Game.RemoveItem(0);
        Game.RemoveItem(0);
        Assert.Equal(new[] { -1, 1, 2 }, Game.itemsHeld.Take(3));
        Game.AddItem(2);
        Assert.Equal(new[] { 1, 2, -1 }, Game.itemsHeld.Take(3));
        Assert.Equal(new[] { 2, 2, 0 }, Game.numberOfItems.Take(3));
        Game.RemoveItem(2);
        Game.SortItem();
        Assert.Equal(new[] { 1, 2, -1 }, Game.itemsHeld.Take(3));
        Assert.Equal(new[] { 2, 1, 0 }, Game.numberOfItems.Take(3));
        Game.RemoveItem(5);
        Assert.Equal(-1, Game.keysHeld[0]);

        for (int i = 0; i < Game.itemsHeld.Length; i++)
        {
            Game.itemsHeld[i] = 1;
        }
        Game.AddItem(0);
        Assert.DoesNotContain(0, Game.itemsHeld);
    }

    /// <summary>
    /// A potion on Natan at 80 of 100 stops at 100. Using the weapon with id 3 equips it with power
    /// 5 and empties its equipment slot. A second copy, added and used the same way, keeps id 3
    /// equipped with one copy still held. Armour 4 on Lia sets her armour id and a power of 4.
    /// </summary>
    [Fact]
    public void ItemsUsedOutsideBattleCapHpAndSwapEquipment()
    {
        NewGame();
        CharStats natan = Game.playerStats[0];
        natan.currentHp = 80;
        Game.GetItemDetails(0).Use(0);
        Assert.Equal(100, natan.currentHp);
        Game.GetItemDetails(3).Use(0);
        Assert.Equal((3, 5), (natan.equippedWeapon, natan.wpnPwr));
        Assert.Equal(-1, Game.equipsHeld[0]);
        Game.AddItem(3);
        Game.GetItemDetails(3).Use(0);
        Assert.Equal(3, natan.equippedWeapon);
        Assert.Equal(1, Game.numberOfEquips[0]);
        Game.GetItemDetails(4).Use(1);
        Assert.Equal((4, 4), (Game.playerStats[1].equippedArmour, Game.playerStats[1].armPwr));
    }

    /// <summary>
    /// Etere is the second item in the pause grid and the last of its kind. Using it closes the use
    /// panel, redraws the grid to two buttons and moves the selection onto Bomba. The key item
    /// Chiave, reached two steps further right, shows no Discard button.
    /// </summary>
    [Fact]
    public void UsingTheLastOfAnItemInThePauseMenuRedrawsTheGridAndKeysOfferNoDiscard()
    {
        NewGame();
        Do("press B");
        Step(1, "Horizontal");
        Assert.Equal("Etere", TextOf("ItemName"));
        Do("press A", "press A");
        Assert.Null(TextOf("UseOnName0"));
        Assert.Equal(new[] { "Item0", "Item1" }, UnityEngine.Object.FindObjectsOfType<ItemButton>().Select(b => b.name).Where(n => n.StartsWith("Item")));
        Assert.Equal("Bomba", TextOf("ItemName"));
        Do("press B");
        Step(1, "Horizontal");
        Step(1, "Horizontal");
        Do("press A");
        Assert.Equal("Chiave", TextOf("ItemName"));
        Assert.DoesNotContain("DiscardButton", Screen);
    }

    /// <summary>
    /// DefeatWolves alone is one of three quests, a third, shown as 30%, its ten-point band. The
    /// text adds the line urging the other missions, and the completion_30 clip speaks it.
    /// </summary>
    [Fact]
    public void CompletionBelowAllQuestsShowsItsTenPointBand()
    {
        NewGame();
        ToForest();
        QuestManager.instance.MarkQuestComplete("DefeatWolves");
        Do("wait 5", "axis Horizontal 1", "wait 2.5", "axis Horizontal 0");
        Assert.Equal("Completion", Scene);
        Assert.Equal("Hai completato il gioco.\r\nCompletamento: 30%.\r\nProva a completare tutte le missioni!", TextOf("CompletionText"));
        Do("wait 1.1");
        Assert.Equal("ITA/Inventory/completion_30", heard.Last());
    }

    /// <summary>
    /// The accessible inventory speaks each slot as the cursor reaches it: ether, bomb, then
    /// no_item for the empty third slot. Stepping back speaks the bomb again and shows its name,
    /// and B returns to the menu's title clip. GetNatanLevelClip follows the current level, so 3
    /// gives level_3, and it gives null at 11, above the level 10 cap.
    /// </summary>
    [Fact]
    public void AccessibleInventoryCursorSpeaksNamesAndEmptySlotsAndTheLevelClipFollowsTheLevel()
    {
        Boot();
        Do("wait 2.5", "key Space", "wait 0.1", "press A", "wait 10.5", "press Y", "wait 0.1");
        Step(1, "Horizontal");
        Assert.Equal("ITA/Inventory/ether", heard.Last());
        Do("wait 1");
        Step(1, "Horizontal");
        Do("wait 0.5");
        Assert.Equal("ITA/Inventory/bomb", heard.Last());
        Do("wait 0.5");
        Step(1, "Horizontal");
        Assert.Equal("ITA/Inventory/no_item", heard.Last());
        Do("wait 1.5");
        Step(-1, "Horizontal");
        Assert.Equal("ITA/Inventory/bomb", heard.Last());
        Assert.Equal("Bomba", TextOf("AccItemName"));
        Do("press B", "wait 1.5");
        Assert.Equal("ITA/Inventory/acc_menu", heard.Last());

        Game.playerStats[0].playerLevel = 3;
        Assert.Equal("level_3", AccessibilityUI.instance.GetNatanLevelClip().name);
        Game.playerStats[0].playerLevel = 11;
        Assert.Null(AccessibilityUI.instance.GetNatanLevelClip());
    }

    /// <summary>
    /// The sign to the left shows its text without a name and closes after about a second. The
    /// sage's riddle answered with a negative step, west, gets the correction and a logged warning,
    /// and SolveRiddle stays open.
    /// </summary>
    [Fact]
    public void SignsHideTheNameAndAWrongChoiceLeavesTheQuestOpen()
    {
        NewGame();
        Walk(-1, 0, 0.5);
        Do("press A");
        Assert.Equal("Villaggio. Il bosco è a est.", TextOf("DialogText"));
        Assert.Null(TextOf("NameText"));
        Do("wait 1.1");
        Assert.Null(TextOf("DialogText"));
        Walk(1, 1, 0.5);
        Do("press A");
        Assert.Equal("Saggio", DialogManager.instance.nameText.text);
        Do("wait 1.1");
        Step(-1, "Horizontal");
        Assert.Equal("No, il sole sorge a est.", TextOf("DialogText"));
        Assert.False(QuestManager.instance.CheckIfComplete("SolveRiddle"));
        Assert.Contains("Warning: Scelta sbagliata!", logged);
    }

    /// <summary>
    /// In audio mode Shift+Tab puts the player on the exit, but the room does not change until A is
    /// pressed. The forest then loads its two hotspots and resets the counter to -1. It places the
    /// player at the origin, not at the (-6, 0) entrance used when walking in.
    /// </summary>
    [Fact]
    public void InAudioModeAnExitWaitsForAAndTheNextRoomsHotspotsAreLoaded()
    {
        Boot();
        Do("wait 2.5", "key Space", "wait 0.1", "press A", "wait 10.5", "hold Shift", "press Tab", "release Shift", "wait 2");
        Assert.Equal("Village", Scene);
        Do("press A", "wait 4");
        Assert.Equal("Forest", Scene);
        Assert.Equal(2, Game.myHotspots.Length);
        Assert.Equal(-1, Game.audioAccCounter);
        Assert.Equal(new Vector3(0f, 0f, 0f), PlayerAt);
    }

    /// <summary>
    /// Both wolves get 1000 attack, and the party spends its two turns on items. The enemy turn
    /// that follows downs everyone: Game Over shows, the title returns within 2 seconds, and the
    /// BattleManager is gone.
    /// </summary>
    [Fact]
    public void WhenThePartyIsDownTheBattleIsLostAndTheTitleComesBack()
    {
        StartForestBattle();
        BattleManager battle = BattleManager.instance;
        battle.activeBattlers[2].atk = battle.activeBattlers[3].atk = 1000;
        Do("click ItemsButton", "click BattleItem1", "click Target0");
        Do("click ItemsButton", "click BattleItem0", "click Target1", "wait 4.5");
        Assert.Equal("Game Over", TextOf("BattleNoticeText"));
        Do("wait 2");
        Assert.Equal("MainMenu", Scene);
        Assert.True(BattleManager.instance == null);
    }

    /// <summary>
    /// Natan at 0 HP is passed over when the battle starts, so the first turn goes to slot 1, Lia.
    /// </summary>
    [Fact]
    public void AMemberAtZeroHpDoesNotTakeTheFirstTurn()
    {
        NewGame();
        Game.playerStats[0].currentHp = 0;
        ToForest();
        Walk(1, 0, 2);
        Assert.True(Game.isBattleActive);
        Assert.Equal(1, BattleManager.instance.currentTurn);
    }
}
