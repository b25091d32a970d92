/*
 * Plays each of the game's jobs through the Play base class, the way a player would. Each test
 * boots or starts a new game and feeds timed input as short commands (wait, press, key, axis,
 * click, hold, release, touch). It then checks the scene, on-screen texts, the clips heard, the
 * log, PlayerPrefs and the GameManager's fields. Some tests call Boot a second time to see what
 * survives a restart, so stored prefs carry between the two boots of one test. The wait times are
 * the delays the game is expected to keep, so changing a fade, clip or voice-over length means
 * changing these numbers too.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played as a player would.
/// </summary>
public class JobTests : Play
{
    /// <summary>
    /// The splash is still up at 1.5 seconds and gone by 2.5, so its fade must end between those
    /// two times, and the menu's welcome clip plays on arrival.
    /// </summary>
    [Fact]
    public void Job01_SplashFadesAndOpensTheMainMenu()
    {
        Boot();
        Assert.Equal("Splash", Scene);
        Do("wait 1.5");
        Assert.Equal("Splash", Scene);
        Do("wait 1");
        Assert.Equal("MainMenu", Scene);
        Assert.Contains("ITA/MainMenu/welcome", heard);
    }

    /// <summary>
    /// Without a save the cursor opens on index 1 and the Continue entry at 0 is skipped. Step(1)
    /// from 1 wraps past 0 to 3, and Step(-1) from 3 wraps past 0 back to 1. One more Step(-1)
    /// lands on 2, the credits entry, whose panel A opens.
    /// </summary>
    [Fact]
    public void Job02_MenuCursorMovesWrapsAndSkipsContinueWithoutASave()
    {
        Boot();
        Do("wait 2.5");
        MainMenu menu = Find<MainMenu>();
        Assert.Equal(1, menu.myCursorPos);
        Step(1);
        Assert.Equal(3, menu.myCursorPos);
        Step(-1);
        Assert.Equal(1, menu.myCursorPos);
        Step(-1);
        Do("press A");
        Assert.True(menu.myCreditsPanel.activeSelf);
    }

    /// <summary>
    /// A on the default entry starts a new game. The intro shows its Italian text with the walking
    /// hint and its first voice clip, and a second A loads the village within 1.2 seconds.
    /// </summary>
    [Fact]
    public void Job03_NewGameShowsTheIntroAndAOpensTheFirstRoom()
    {
        Boot();
        Do("wait 2.5", "press A", "wait 1.5");
        Assert.Equal("Intro", Scene);
        Assert.StartsWith("Tanto tempo fa", TextOf("IntroText"));
        Assert.Contains("Usa le frecce per camminare.", TextOf("IntroText"));
        Assert.Contains("ITA/MainMenu/intro_0", heard);
        Do("press A", "wait 1.2");
        Assert.Equal("Village", Scene);
    }

    /// <summary>
    /// The first half builds a state worth restoring: a round trip to the forest marks both rooms
    /// visited, and gold is set by hand. The debug keys L, P and O (checked in Job29) then raise
    /// Natan to level 10, fill the bag and write the save. The second Boot reads that save back, so
    /// Continue is offered and position, party, items, rooms and quest states must all match what
    /// was saved.
    /// </summary>
    [Fact]
    public void Job04_ContinueBringsBackRoomPositionPartyItemsRoomsAndQuests()
    {
        NewGame();
        ToForest();
        Walk(-1, 0, 0.5);
        Do("wait 3");
        Assert.Equal("Village", Scene);
        Walk(-1, 0, 0.7);
        Game.currentGold = 40;
        Do("press A", "wait 1.2", "press A", "key L", "key P", "key O");
        Vector3 saved = PlayerAt;

        Boot();
        Do("wait 2.5");
        Assert.Equal("Continua", TextOf("ContinueText"));
        Do("press A", "wait 1.5");
        Assert.Equal("Village", Scene);
        Assert.Equal(saved, PlayerAt);
        Assert.Equal(10, Game.playerStats[0].playerLevel);
        Assert.Equal(1, Game.playerStats[1].playerLevel);
        Assert.Equal(new[] { 0, 1, 2 }, Game.itemsHeld.Take(3));
        Assert.Equal(4, Game.numberOfItems[0]);
        Assert.Equal((2, 2, 40), (Game.numberOfEquips[0], Game.numberOfKeys[0], Game.currentGold));
        Assert.Equal(new[] { true, true }, Game.roomVisited);
        Assert.True(QuestManager.instance.CheckIfComplete("TalkToAnna"));
        Assert.False(QuestManager.instance.CheckIfComplete("SolveRiddle"));
    }

    /// <summary>
    /// One step down from the default entry reaches Credits at index 2. A opens the panel and A
    /// closes it, after which the menu is back in its Standard state with the cursor still on 2, so
    /// Step(-1) gives 3.
    /// </summary>
    [Fact]
    public void Job05_CreditsOpenAndClose()
    {
        Boot();
        Do("wait 2.5", "axis Vertical -1", "wait 0.04", "axis Vertical 0", "press A");
        Assert.Equal("Credits", TextOf("CreditsPanelText"));
        Assert.Contains("Sfx/credits", heard);
        Do("press A");
        Assert.Null(TextOf("CreditsPanelText"));
        Assert.Equal(MainMenu.MainMenuState.Standard, Find<MainMenu>().myState);
        Step(-1);
        Assert.Equal(3, Find<MainMenu>().myCursorPos);
    }

    /// <summary>
    /// Exit sits at index 3, which Step(1) reaches from the default entry because Continue is
    /// skipped; the quit flag stays off until A is pressed.
    /// </summary>
    [Fact]
    public void Job06_ExitQuitsTheGame()
    {
        Boot();
        Do("wait 2.5");
        Step(1);
        Assert.False(Application.isQuitting);
        Do("press A");
        Assert.True(Application.isQuitting);
    }

    /// <summary>
    /// Space turns audio mode on and stores it as 1. Skip(1) drops the first clip heard, and the
    /// five menu entries must follow it in order. Tab in audio mode moves the difficulty one step
    /// to 4, spoken and stored at once. By the end of "key C", "press B" the credits are closed and
    /// the stored modes read video on, audio off. Space then turns audio back on before the new
    /// game, which must still be in the intro 5 seconds after A and in the village by 9.
    /// </summary>
    [Fact]
    public void Job07_AudioModeIsStoredAndTheMenuIsSpoken()
    {
        Boot();
        Do("wait 2.5", "key Space");
        Assert.Equal(1, PlayerPrefs.GetInt("AudioAccessibility_"));
        Do("wait 7");
        Assert.Equal(new[] { "menu_newgame", "menu_difficulty", "menu_video", "menu_credits", "menu_exit" }, heard.Skip(1).Select(c => c.Split('/').Last()));
        Do("press Tab");
        Assert.Equal("ITA/MainMenu/difficulty_4", heard.Last());
        Assert.Equal(4, PlayerPrefs.GetInt("Difficulty_"));
        Do("key C");
        Assert.Equal("Credits", TextOf("CreditsPanelText"));
        Do("key C", "press B");
        Assert.Null(TextOf("CreditsPanelText"));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioAccessibility_"));
        Assert.Equal(1, PlayerPrefs.GetInt("VideoAccessibility_"));
        Do("key Space", "wait 0.1", "press A", "wait 5");
        Assert.Equal("Intro", Scene);
        Do("wait 4");
        Assert.Equal("Village", Scene);
        Assert.True(Game.audioAccessibility);
    }

    /// <summary>
    /// Clicking VideoButton after Space leaves video on and audio off, both in the prefs and in the
    /// GameManager. Anna stands half a second's walk to the right: her first line still appears,
    /// but neither the village music nor the interact effect is heard.
    /// </summary>
    [Fact]
    public void Job08_VideoModeIsStoredTurnsAudioOffAndSilencesMusicAndEffects()
    {
        NewGame("key Space", "click VideoButton");
        Assert.Equal(1, PlayerPrefs.GetInt("VideoAccessibility_"));
        Assert.Equal(0, PlayerPrefs.GetInt("AudioAccessibility_"));
        Assert.True(Game.videoAccessibility);
        Assert.False(Game.audioAccessibility);
        Walk(1, 0, 0.5);
        Do("press A");
        Assert.Equal("Ciao Natan! Il bosco è pieno di lupi.", TextOf("DialogText"));
        Assert.DoesNotContain("Music/village", heard);
        Assert.DoesNotContain("Sfx/interact", heard);
    }

    /// <summary>
    /// Reading mode upper-cases the texts of the menu, intro and dialogue and switches their fonts
    /// to OpenDyslexic; the accented È stays accented in upper case. The final Boot shows the
    /// stored setting applies again without any click.
    /// </summary>
    [Fact]
    public void Job09_ReadingModeUsesTheDyslexiaFontAndUpperCase()
    {
        Boot();
        Do("wait 2.5", "click ReadingButton");
        Assert.Equal(1, PlayerPrefs.GetInt("ReadingAccessibility_"));
        Assert.Equal("NUOVA PARTITA", TextOf("NewGameText"));
        Assert.Equal("OpenDyslexic", Find<MainMenu>().newgameTxt.font.name);
        Do("press A", "wait 1.5");
        Assert.StartsWith("TANTO TEMPO FA", TextOf("IntroText"));
        Do("press A", "wait 1.5");
        Walk(1, 0, 0.5);
        Do("press A");
        Assert.Equal("CIAO NATAN! IL BOSCO È PIENO DI LUPI.", TextOf("DialogText"));
        Assert.Equal("OpenDyslexic", DialogManager.instance.dialogText.font.name);
        Boot();
        Do("wait 2.5");
        Assert.Equal("OpenDyslexic", Find<MainMenu>().newgameTxt.font.name);
    }

    /// <summary>
    /// FirstEnemyHit runs the same fight twice: once with default settings and once after two
    /// clicks on DifficultyButton, which bring the difficulty to 5. The assertion uses integer
    /// arithmetic and takes the default as 3. A default hit of 12 HP must become 12 × 5 / 3 = 20,
    /// and one of 10 must become 16.
    /// </summary>
    [Fact]
    public void Job10_DifficultyIsSpokenStoredAndFeltInBattle()
    {
        int atTheNorm = FirstEnemyHit();
        int atTheHardest = FirstEnemyHit("click DifficultyButton", "click DifficultyButton");
        Assert.Contains("ITA/MainMenu/difficulty_5", heard);
        Assert.Equal(5, PlayerPrefs.GetInt("Difficulty_"));
        Assert.Equal(5, Game.difficulty);
        Assert.Equal(atTheNorm * 5 / 3, atTheHardest);
    }

    /// <summary>
    /// LanguageButton switches the labels to English, stores 1 and takes clips from the ENG folder.
    /// After the village loads, X then Esc lead back to the main menu within 2.6 seconds. There a
    /// second click switches the labels back to Italian.
    /// </summary>
    [Fact]
    public void Job11_LanguageSwitchesTextsAndClips()
    {
        Boot();
        Do("wait 2.5", "click LanguageButton");
        Assert.Equal("New game", TextOf("NewGameText"));
        Assert.Equal(1, PlayerPrefs.GetInt("Language_"));
        Do("press A", "wait 1.5");
        Assert.StartsWith("Long ago", TextOf("IntroText"));
        Assert.Contains("ENG/MainMenu/intro_0", heard);
        Do("press A", "wait 1.5", "press X", "press Esc", "wait 2.6", "click LanguageButton");
        Assert.Equal("MainMenu", Scene);
        Assert.Equal("Nuova partita", TextOf("NewGameText"));
    }

    /// <summary>
    /// The manager singletons and the player are captured in the village and compared by reference
    /// after the move to the forest. A room change must therefore neither recreate them nor leave a
    /// second copy of any.
    /// </summary>
    [Fact]
    public void Job12_ManagersAreMadeOnceAndKeptAcrossRooms()
    {
        NewGame();
        Object[] managers = { Game, AudioManager.instance, BattleManager.instance, LocalizationManager.instance, UIFade.instance, PlayerController.instance };
        ToForest();
        Assert.Equal(managers, new Object[] { Game, AudioManager.instance, BattleManager.instance, LocalizationManager.instance, UIFade.instance, PlayerController.instance });
        Assert.Single(Object.FindObjectsOfType<GameManager>());
        Assert.Single(Object.FindObjectsOfType<PlayerController>());
        Assert.Single(Object.FindObjectsOfType<AudioManager>());
        Assert.Single(Object.FindObjectsOfType<UIFade>());
    }

    /// <summary>
    /// The first half checks that PlayBGM, called after StopBGM, plays the room's track exactly
    /// once. Holding up-left for 0.2 seconds must move the player equally on both axes, so y equals
    /// -x. Three seconds of walking left end at x = -9.5, where the room's bound stops the player,
    /// and releasing the keys leaves the idle pose facing left.
    /// </summary>
    [Fact]
    public void Job13_WalkInEightDirectionsWithPosesHeldInTheRoomsBounds()
    {
        NewGame();
        Assert.Contains("Music/village", heard);
        AudioManager.instance.StopBGM();
        heard.Clear();
        AudioManager.instance.PlayBGM(Find<RoomSettings>().musicToPlay);
        Assert.Equal(new[] { "Music/village" }, heard);
        SpriteRenderer sprite = PlayerController.instance.GetComponent<SpriteRenderer>();
        Do("axis Horizontal -1", "axis Vertical 1", "wait 0.2");
        Assert.True(PlayerAt.x < 0f && PlayerAt.y == -PlayerAt.x);
        Assert.StartsWith("walkAnimUpLeft", sprite.sprite.name);
        Do("axis Vertical 0", "wait 3", "axis Horizontal 0", "wait 0.1");
        Assert.Equal(-9.5f, PlayerAt.x);
        Assert.StartsWith("idleAnimLeft", sprite.sprite.name);
    }

    /// <summary>
    /// In audio mode the village's last two clips are the map instruction and then the map itself.
    /// Tab moves the player straight onto the first hotspot, Anna at (3, -1), and shows and speaks
    /// her name. Seven seconds later the last four clips are three instructions and the talk
    /// prompt. Shift with Tab steps backwards from Anna to the exit toward the forest at (8, -1).
    /// </summary>
    [Fact]
    public void Job14_AudioModeInARoomStepsThroughHotspotsAndSpeaks()
    {
        Boot();
        Do("wait 2.5", "key Space", "wait 0.1", "press A", "wait 10.5");
        Assert.Equal("Village", Scene);
        Assert.Equal("ITA/Instructions/instr_map", heard[heard.Count - 2]);
        Assert.Equal("ITA/Maps/map_village", heard.Last());
        Do("press Tab", "wait 0.1");
        Assert.Equal("ITA/Hotspots/hs_anna", heard.Last());
        Assert.Equal(new Vector3(3f, -1f, 0f), PlayerAt);
        Assert.Equal("Anna", TextOf("HotspotText"));
        Do("wait 7");
        Assert.Equal(new[] { "instr_tab", "instr_here", "instr_pause", "talk" }, heard.Skip(heard.Count - 4).Select(c => c.Split('/').Last()));
        Do("hold Shift", "press Tab", "release Shift", "wait 0.1");
        Assert.Equal("ITA/Hotspots/hs_to_forest", heard.Last());
        Assert.Equal(new Vector3(8f, -1f, 0f), PlayerAt);
    }

    /// <summary>
    /// 1.6 seconds of walking right reaches the village exit, which sets the teleport flag and
    /// starts the fade. Three seconds later the forest has loaded, narrated its first visit, placed
    /// the player at its entrance (-6, 0) and cleared the flag.
    /// </summary>
    [Fact]
    public void Job15_ChangeRoomFadesNarratesTheFirstVisitAndArrivesAtTheEntrance()
    {
        NewGame();
        Walk(1, 0, 1.6);
        Assert.True(Game.isTeleporting);
        Assert.True(UIFade.instance.myFadeScreen.color.a > 0f);
        Do("wait 3");
        Assert.Equal("Forest", Scene);
        Assert.Contains("ITA/Maps/first_forest", heard);
        Assert.Equal(new Vector3(-6f, 0f, 0f), PlayerAt);
        Assert.False(Game.isTeleporting);
    }

    /// <summary>
    /// The forest teleporter does not fire while DefeatWolves is open, even after a second in the
    /// room. Once the quest is marked, it loads Ending within 0.1 seconds, and there the player and
    /// fade singletons are gone.
    /// </summary>
    [Fact]
    public void Job16_TheQuestTeleporterOpensTheNextAreaWhenItsQuestIsDone()
    {
        NewGame();
        ToForest();
        Assert.Equal("Forest", Scene);
        Do("wait 1");
        Assert.Equal("Forest", Scene);
        QuestManager.instance.MarkQuestComplete("DefeatWolves");
        Do("wait 0.1");
        Assert.Equal("Ending", Scene);
        Assert.True(PlayerController.instance == null);
        Assert.True(UIFade.instance == null);
    }

    /// <summary>
    /// Anna hands over a potion as the talk starts, taking potions from 2 to 3. Each line lasts
    /// about a second before the next replaces it, each with its own voice clip. TalkToAnna is
    /// marked only once the last line closes, and the dialog flag is off after that.
    /// </summary>
    [Fact]
    public void Job17_TalkToAPersonThenTheVoiceOverAdvancesAndTheQuestIsMarked()
    {
        NewGame();
        Walk(1, 0, 0.5);
        Do("press A");
        Assert.Equal("Anna", TextOf("NameText"));
        Assert.Equal("Ciao Natan! Il bosco è pieno di lupi.", TextOf("DialogText"));
        Assert.Equal(3, Game.numberOfItems[0]);
        Assert.Equal("ITA/Dialogue/anna_1", heard.Last());
        Do("wait 1.1");
        Assert.Equal("Prendi questa pozione.", TextOf("DialogText"));
        Assert.Equal("ITA/Dialogue/anna_2", heard.Last());
        Assert.False(QuestManager.instance.CheckIfComplete("TalkToAnna"));
        Do("wait 1.1");
        Assert.Null(TextOf("DialogText"));
        Assert.True(QuestManager.instance.CheckIfComplete("TalkToAnna"));
        Assert.False(Game.isDialogActive);
    }

    /// <summary>
    /// Walking up reaches the riddle, whose second line offers the choice. A positive horizontal
    /// step picks east, the right answer: it marks SolveRiddle at once and closes the dialogue a
    /// second later.
    /// </summary>
    [Fact]
    public void Job18_TheRightChoiceCompletesItsQuest()
    {
        NewGame();
        Walk(0, 1, 0.5);
        Do("press A");
        Assert.Equal("Dove sorge il sole?", TextOf("DialogText"));
        Do("wait 1.1");
        Assert.Equal("Sinistra: ovest. Destra: est.", TextOf("DialogText"));
        Step(1, "Horizontal");
        Assert.Equal("Giusto! Il sole sorge a est.", TextOf("DialogText"));
        Assert.True(QuestManager.instance.CheckIfComplete("SolveRiddle"));
        Do("wait 1");
        Assert.Null(TextOf("DialogText"));
    }

    /// <summary>
    /// Walking down reaches a potion on the ground. Fire1 collects it, raising potions from 2 to 3
    /// and destroying the pickup object.
    /// </summary>
    [Fact]
    public void Job19_PickUpAnItem()
    {
        NewGame();
        Walk(0, -1, 0.5);
        Do("press Fire1");
        Assert.Equal(3, Game.numberOfItems[0]);
        Assert.Empty(Object.FindObjectsOfType<PickupItem>());
    }

    /// <summary>
    /// The save point down and to the left plays the save effect and writes the scene name, the
    /// player's x of -2.5, each item's count and one key per quest.
    /// </summary>
    [Fact]
    public void Job20_SaveAtASavePoint()
    {
        NewGame();
        Walk(-1, -1, 0.5);
        Do("press A");
        Assert.Contains("Sfx/save", heard);
        Assert.Equal("Village", PlayerPrefs.GetString("Current_Scene"));
        Assert.Equal(-2.5f, PlayerPrefs.GetFloat("Player_Position_x"));
        Assert.Equal(2, PlayerPrefs.GetInt("ItemAmount_0"));
        Assert.True(PlayerPrefs.HasKey("QuestMarker_TalkToAnna"));
    }

    /// <summary>
    /// Natan at 30 HP drinks a potion from the pause grid and ends at 80 of 100, so a potion
    /// restores 50. After the use panel closes, A must select the next item, Etere, without logging
    /// an error, and discarding it removes id 1 from the bag. The status screen cycles members with
    /// RB and LB. The party screen swaps the members so Lia leads, and the second potion goes to
    /// her: 10 + 50 = 60 of her 80. The last part saves from the menu and quits, which returns to
    /// the main menu and destroys the GameManager.
    /// </summary>
    [Fact]
    public void Job21_PauseMenuItemsStatusPartySaveAndQuit()
    {
        NewGame();
        Game.playerStats[0].currentHp = 30;
        Do("press B");
        Assert.Equal("Pozione", TextOf("ItemName"));
        Assert.Equal("x2", TextOf("ItemAmount"));
        Do("press A", "press A");
        Assert.Equal(80, Game.playerStats[0].currentHp);
        Assert.Equal("80/100", TextOf("UseOnHp0"));
        Do("press A");
        Assert.Null(TextOf("UseOnHp0"));
        Do("press A");
        Assert.DoesNotContain(logged, l => l.StartsWith("Error"));
        Assert.Equal("Etere", TextOf("ItemName"));
        Do("press B", "click DiscardButton");
        Assert.DoesNotContain(1, Game.itemsHeld);

        Do("press B", "press B");
        Step(-1);
        Do("press A", "press A");
        Assert.Equal("Natan", TextOf("statusName"));
        Do("press RB");
        Assert.Equal("Lia", TextOf("statusName"));
        Do("press LB");
        Assert.Equal("Natan", TextOf("statusName"));

        Do("press B", "press B");
        Step(-1);
        Do("press A", "press A");
        Step(-1);
        Do("press A");
        Assert.Equal(new[] { 1, 0 }, Game.partyMember);
        Assert.Equal("Lia", TextOf("CharName0"));

        Game.playerStats[1].currentHp = 10;
        Game.AddItem(0);
        Do("press B", "press B", "press B");
        Step(1, "Horizontal");
        Do("press A");
        Assert.Equal("Lia", TextOf("UseOnName0"));
        Assert.Equal("10/80", TextOf("UseOnHp0"));
        Do("press A");
        Assert.Equal(60, Game.playerStats[1].currentHp);

        Do("press B", "press B");
        Step(-1);
        Step(-1);
        Step(-1);
        Do("press A");
        Assert.Equal("Village", PlayerPrefs.GetString("Current_Scene"));
        Step(-1);
        Do("press A", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        Assert.True(GameManager.instance == null);
    }

    /// <summary>
    /// X opens the accessible menu with Natan's name, level and completion, and speaks its title,
    /// the word for level, and level_1. Y opens its inventory and speaks the first item's name. B
    /// then Esc quit straight to the main menu.
    /// </summary>
    [Fact]
    public void Job22_AccessibleMenuSpeaksStatusAndInventoryAndEscQuits()
    {
        NewGame();
        heard.Clear();
        Do("press X");
        Assert.Equal("Natan", TextOf("AccName"));
        Assert.Equal("LVL: 1", TextOf("AccLevel"));
        Assert.Equal("0%", TextOf("AccCompletion"));
        Do("wait 3.5");
        Assert.Equal(new[] { "acc_menu", "level", "level_1" }, heard.Select(c => c.Split('/').Last()));
        Do("press B", "press Y", "wait 3.1");
        Assert.Equal("Pozione", TextOf("AccItemName"));
        Assert.Equal("ITA/Inventory/potion", heard.Last());
        Do("press B", "press Esc", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }

    /// <summary>
    /// The shop opens with 100 gold, exactly the sword's price, so buying one leaves 0 gold and a
    /// second sword. Selling a potion brings in 10, which is then the whole purse, and leaves one
    /// potion. Closing the shop clears the shop flag.
    /// </summary>
    [Fact]
    public void Job23_ShopBuysAndSellsForGold()
    {
        NewGame();
        Walk(1, 1, 0.5);
        Do("press A");
        Assert.Equal("100g", TextOf("ShopGold"));
        Do("click BuyItem3");
        Assert.Equal("Spada", TextOf("BuyItemName"));
        Do("click BuyButton");
        Assert.Equal("0g", TextOf("ShopGold"));
        Assert.Equal(2, Game.numberOfEquips[0]);
        Do("click SellTab", "click SellItem0", "press A");
        Assert.Equal("10g", TextOf("SellItemValue"));
        Do("click SellButton");
        Assert.Equal(10, Game.currentGold);
        Assert.Equal(1, Game.numberOfItems[0]);
        Do("click CloseShop");
        Assert.False(Game.isShopActive);
    }

    /// <summary>
    /// Slots 0 and 1 hold Natan and Lia, and slots 2 and 3 the wolves. With Natan at 0 MP, Spell1
    /// is refused with a notice. His attack takes the first wolf to 10 and shows 20 damage, so it
    /// started at 30. Lia's Spell1 leaves her 35 MP and drops the second wolf to 0. The enemy turn
    /// then costs the party HP and hands turn 0 back. A potion on Natan takes potions from 2 to 1.
    /// The bomb targets all enemies and takes the first wolf from 10 to -20, a hit of 30, which
    /// ends the battle with a 150 experience reward and an empty battler list.
    /// </summary>
    [Fact]
    public void Job24_BattleAttackMagicItemsEnemyTurnsAndWin()
    {
        StartForestBattle();
        BattleManager battle = BattleManager.instance;
        Assert.Equal("Natan", TextOf("BattlerName0"));
        battle.activeBattlers[0].currentMp = 0;
        Do("click MagicButton", "click Spell1");
        Assert.Equal("Not Enough MP!", TextOf("BattleNoticeText"));
        Do("click BackButton", "click AttackButton");
        Assert.Equal("Wolf", TextOf("TargetName0"));
        Do("click Target0");
        Assert.Equal(10, battle.activeBattlers[2].currentHp);
        Assert.Equal("20", TextOf("DamageText"));

        Do("click MagicButton", "click Spell1", "click Target1");
        Assert.Equal(35, battle.activeBattlers[1].currentMp);
        Assert.Equal(0, battle.activeBattlers[3].currentHp);
        int hpBefore = battle.activeBattlers[0].currentHp + battle.activeBattlers[1].currentHp;
        Do("wait 2.5");
        Assert.True(battle.activeBattlers[0].currentHp + battle.activeBattlers[1].currentHp < hpBefore);
        Assert.Equal(0, battle.currentTurn);

        Do("click ItemsButton", "click BattleItem0");
        Assert.Equal("Natan", TextOf("TargetName0"));
        Do("click Target0");
        Assert.Equal(1, Game.numberOfItems[0]);
        Do("click ItemsButton", "click BattleItem2");
        Assert.Equal("All enemies", TextOf("TargetName0"));
        Do("click Target0");
        Assert.Equal(-20, battle.activeBattlers[2].currentHp);
        Do("wait 1.1");
        Assert.Equal("150 punti esperienza", TextOf("RewardExp"));
        Assert.Empty(battle.activeBattlers);
    }

    /// <summary>
    /// Reaches the forest battle with audio-mode input only: Shift+Tab picks the village exit, A
    /// crosses, and the Tab presses in the forest start the fight. The bomb wins it, and 4 seconds
    /// later the reward has been spoken in four clips. 150 experience lifts Natan from level 1 to 2
    /// with 50 left over. Closing the reward with A adds the potion (2 to 3) and marks
    /// DefeatWolves. It also leaves one hotspot in the forest and resets the hotspot counter to -1.
    /// </summary>
    [Fact]
    public void Job25_BattleRewardGivesExperienceLevelItemsQuestAndRemovesTheHotspot()
    {
        Boot();
        Do("wait 2.5", "key Space", "wait 0.1", "press A", "wait 12", "hold Shift", "press Tab", "release Shift", "wait 1.1", "press A", "wait 6");
        Assert.Equal("Forest", Scene);
        Do("press Tab", "wait 1.1", "press Tab");
        Assert.True(Game.isBattleActive);
        Do("click ItemsButton", "click BattleItem2", "click Target0", "wait 1.1");
        Assert.Equal("Pozione\n", TextOf("RewardItems"));
        Do("wait 4");
        Assert.Equal(new[] { "reward_exp", "reward_level", "reward_item", "reward_close" }, heard.Skip(heard.Count - 4).Select(c => c.Split('/').Last()));
        Assert.Equal(2, Game.playerStats[0].playerLevel);
        Assert.Equal(50, Game.playerStats[0].currentExp);
        Do("press A");
        Assert.Equal(3, Game.numberOfItems[0]);
        Assert.True(QuestManager.instance.CheckIfComplete("DefeatWolves"));
        Assert.Single(Game.myHotspots);
        Assert.Equal(-1, Game.audioAccCounter);
    }

    /// <summary>
    /// The bloom object tied to TalkToAnna stays hidden until the talk with Anna ends, which the A
    /// after her second line does here.
    /// </summary>
    [Fact]
    public void Job26_QuestObjectsShowTheQuestsState()
    {
        NewGame();
        GameObject bloom = Find<QuestObjectActivator>().objectToActivate;
        Assert.False(bloom.activeSelf);
        Walk(1, 0, 0.5);
        Do("press A", "wait 1.1", "press A");
        Assert.True(bloom.activeSelf);
    }

    /// <summary>
    /// Q completes every quest, so walking into the forest's teleporter loads the Ending scene. Its
    /// narration is three clips. A positive horizontal step picks leaving, which is shown and
    /// spoken, and Ending then stays for more than 0.9 but under 2.2 seconds before Completion
    /// loads.
    /// </summary>
    [Fact]
    public void Job27_EndingNarratesAnswersTheChoiceAndMovesOn()
    {
        NewGame();
        Do("key Q");
        Walk(1, 0, 2);
        Do("wait 3.1");
        Assert.Equal("Ending", Scene);
        Do("wait 4.5");
        Assert.Equal(new[] { "ending_0", "ending_1", "ending_2" }, heard.Skip(heard.Count - 3).Select(c => c.Split('/').Last()));
        Step(1, "Horizontal");
        Assert.Equal("Natan parte per nuove avventure.", TextOf("EndingText"));
        Assert.Equal("ITA/Dialogue/ending_leave", heard.Last());
        Do("wait 0.9");
        Assert.Equal("Ending", Scene);
        Do("wait 1.3");
        Assert.Equal("Completion", Scene);
    }

    /// <summary>
    /// With every quest done, the completion text reports 100% and the all-missions line, with its
    /// lines joined by CRLF. The three completion clips come just before one final clip, by which
    /// time the main menu has returned.
    /// </summary>
    [Fact]
    public void Job28_CompletionScreenShowsItsBandThenTheMainMenu()
    {
        NewGame();
        Do("key Q");
        Walk(1, 0, 2);
        Do("wait 9", "axis Horizontal -1", "wait 2.5", "axis Horizontal 0");
        Assert.Equal("Completion", Scene);
        Assert.Equal("Hai completato il gioco.\r\nCompletamento: 100%.\r\nHai completato tutte le missioni!", TextOf("CompletionText"));
        Do("wait 3.5");
        Assert.Equal(new[] { "completion_intro", "completion_100", "completion_all" }, heard.Skip(heard.Count - 4).Take(3).Select(c => c.Split('/').Last()));
        Assert.Equal("MainMenu", Scene);
    }

    /// <summary>
    /// L sets Natan to level 10. P leaves item counts of 3, 2 and 2, both equipment counts at 2 and
    /// keys at 2. Q completes every quest and updates the quest object. O saves the scene, and
    /// Delete erases it. C runs a check that logs "Log: Check Done!" last. Every error logged by
    /// then must be about a path ending in ITA/MainMenu/.
    /// </summary>
    [Fact]
    public void Job29_DebugKeys()
    {
        NewGame();
        Do("key L");
        Assert.Equal(10, Game.playerStats[0].playerLevel);
        Do("key P");
        Assert.Equal(new[] { 3, 2, 2 }, Game.numberOfItems.Take(3));
        Assert.Equal(new[] { 2, 2 }, Game.numberOfEquips.Take(2));
        Assert.Equal(2, Game.numberOfKeys[0]);
        Do("key Q");
        Assert.All(QuestManager.instance.questMarkerComplete, Assert.True);
        Assert.True(Find<QuestObjectActivator>().objectToActivate.activeSelf);
        Do("key O");
        Assert.Equal("Village", PlayerPrefs.GetString("Current_Scene"));
        Do("key Delete");
        Assert.False(PlayerPrefs.HasKey("Current_Scene"));
        Do("key C");
        Assert.Equal("Log: Check Done!", logged.Last());
        Assert.All(logged.Where(l => l.StartsWith("Error")), l => Assert.EndsWith("ITA/MainMenu/", l));
    }

    /// <summary>
    /// The main menu's only ButtonAnimator drives the new-game glow, which shows NewGameGlow1 0.3
    /// seconds after the menu settles. In the village the name label is localized, and the Fountain
    /// changes frame every 0.3 seconds, from Fountain1 back to Fountain0.
    /// </summary>
    [Fact]
    public void Job30_LocalizedLabelsAnimatedDecorationsAndButtons()
    {
        Boot();
        Do("wait 2.5");
        UnityEngine.UI.Image glow = Object.FindObjectsOfType<ButtonAnimator>().Single().GetComponent<UnityEngine.UI.Image>();
        Do("wait 0.3");
        Assert.Equal("NewGameGlow1", glow.sprite.name);
        Do("press A", "wait 1.5", "press A", "wait 1.5");
        Assert.Equal("Villaggio", TextOf("VillageName"));
        SpriteRenderer fountain = GameObjectNamed("Fountain").GetComponent<SpriteRenderer>();
        Do("wait 0.3");
        Assert.Equal("Fountain1", fountain.sprite.name);
        Do("wait 0.3");
        Assert.Equal("Fountain0", fountain.sprite.name);
    }

    /// <summary>
    /// Boots as Android. Half a second of touching the joystick's right side moves the player to x
    /// = 2.5, where the action button reads Talk. Clicking that button starts Anna's dialogue and
    /// plays the interact effect. An up-left touch reaches the riddle, a held right answers it, and
    /// MenuButton opens the menu.
    /// </summary>
    [Fact]
    public void Job31_AndroidJoystickActionButtonAndMenuButton()
    {
        Boot(RuntimePlatform.Android);
        Do("wait 2.5", "press A", "wait 1.5", "press A", "wait 1.5", "touch 1 0", "wait 0.5", "touch 0 0", "wait 0.1");
        Assert.Equal(new Vector3(2.5f, 0f, 0f), PlayerAt);
        Assert.Equal("Talk", TextOf("ActionButtonText"));
        Do("click ActionButton");
        Assert.Equal("Ciao Natan! Il bosco è pieno di lupi.", TextOf("DialogText"));
        Assert.Equal(3, Game.numberOfItems[0]);
        Assert.Contains("Sfx/interact", heard);
        Do("press A", "wait 1.1", "press A");
        Assert.True(QuestManager.instance.CheckIfComplete("TalkToAnna"));
        Do("touch -1 1", "wait 0.5", "touch 0 0", "wait 0.1", "click ActionButton", "press A", "wait 1.1");
        Assert.Equal("Sinistra: ovest. Destra: est.", TextOf("DialogText"));
        Do("axis Horizontal 1", "wait 1.1", "axis Horizontal 0", "wait 0.1", "click MenuButton");
        Assert.True(Game.isMenuOpen);
    }

    /// <summary>
    /// The HP the party loses to the enemies' first hit in the Forest's battle.
    /// </summary>
    private int FirstEnemyHit(params string[] menuInput)
    {
        StartForestBattle(menuInput);
        // Only player battlers are summed, so damage dealt to the wolves by the two attacks does
        // not enter the result.
        int before = BattleManager.instance.activeBattlers.Where(b => b.isPlayer).Sum(b => b.currentHp);
        // Both members attack the first target so that the enemy turn comes next; the 2.5 seconds
        // let that turn finish before the party's HP is summed again.
        Do("click AttackButton", "click Target0", "click AttackButton", "click Target0", "wait 2.5");
        return before - BattleManager.instance.activeBattlers.Where(b => b.isPlayer).Sum(b => b.currentHp);
    }

    private static GameObject GameObjectNamed(string name)
    {
        // Takes the first Transform with exactly that name, so when two objects share a name
        // either may come back; First throws when none matches.
        return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
    }
}
