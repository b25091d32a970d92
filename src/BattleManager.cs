/*
 * Runs one battle at a time as a state machine that Update polls. BattleStart builds
 * activeBattlers and sets turnWaiting. Update then either shows the command buttons for a party
 * turn or starts EnemyMoveCo for an enemy turn, and both paths end in NextTurn, which ends the
 * battle or passes the turn on. The menu methods fill the magic, item and target buttons. A chosen
 * target comes back through currentMove, currentTarget and isPlayerAttacking, which Update
 * consumes on its next frame. Party HP and MP live on the spawned battlers during the fight, and
 * only EndBattleCo copies them back to the CharStats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turn-based battles. activeBattlers holds the party first, in GameManager.partyMember order, then
/// the enemies; currentTurn indexes it. Kept across scenes, created by EssentialsLoader.
/// </summary>
public class BattleManager : MonoBehaviour
{
    public static BattleManager instance;

    /// <summary>
    /// Blocks a second BattleStart while a battle runs, and stops Update from driving turns once
    /// NextTurn has found a winner.
    /// </summary>
    private bool battleActive;

    [Header("Battle Scene")]
    public GameObject battleScene;
    public Image battleBackground;
    public Transform[] playerPositions;
    public Transform[] enemyPositions;
    /// <summary>
    /// One prefab per party member, indexed like GameManager.playerStats.
    /// </summary>
    public BattleChar[] playerPrefabs;

    public List<BattleChar> activeBattlers = new List<BattleChar>();
    /// <summary>
    /// Entry i holds the CharStats behind activeBattlers[i]. This holds because each party member
    /// is added to both lists together, ahead of any enemy.
    /// </summary>
    private List<CharStats> partyStats = new List<CharStats>();
    public int currentTurn;
    /// <summary>
    /// True while the battler at currentTurn has not yet been given its turn. Update clears it only
    /// for enemies, so on a party turn it stays set until NextTurn.
    /// </summary>
    public bool turnWaiting;

    [Header("Menus")]
    public GameObject uiButtonsHolder;
    public GameObject magicMenu;
    public GameObject itemMenu;
    public GameObject targetMenu;
    public GameObject backButton;
    public BattleMagicSelect[] magicButtons;
    public ItemButton[] itemButtons;
    public BattleTargetButton[] targetButtons;
    public BattleNotification battleNotice;
    public Text[] playerName, playerHp, playerMp;

    [Header("Moves")]
    public BattleMove[] movesList;
    public DamageNumber myDamageNumber;
    public GameObject playerHighlight;
    /// <summary>
    /// currentMove, currentTarget and isPlayerAttacking are a hand-off: whatever sets
    /// isPlayerAttacking must have set the other two by the time Update next runs.
    /// </summary>
    public string currentMove;
    public int currentTarget;
    public bool isPlayerAttacking;

    [Header("Rewards")]
    public List<int> rewardItems;
    public int rewardExp;

    void Start()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (!battleActive)
        {
            return;
        }

        if (turnWaiting)
        {
            if (activeBattlers[currentTurn].isPlayer)
            {
                uiButtonsHolder.SetActive(true);
            }
            else
            {
                uiButtonsHolder.SetActive(false);
                // Cleared before the coroutine starts so the enemy gets exactly one move; left
                // set, Update would start a new EnemyMoveCo every frame.
                turnWaiting = false;
                StartCoroutine(EnemyMoveCo());
            }
        }

        // Set by a BattleTargetButton: the chosen move hits the chosen target, then the turn ends.
        if (isPlayerAttacking)
        {
            // Reset first so the chosen move resolves once, even though Update keeps running every
            // frame.
            isPlayerAttacking = false;
            targetMenu.SetActive(false);
            backButton.SetActive(false);
            DealDamage(currentTarget, currentMove);
            NextTurn();
        }
    }

    public void BattleStart(BattleType battleToStart, Sprite background)
    {
        if (battleActive)
        {
            return;
        }

        battleActive = true;
        GameManager.instance.isBattleActive = true;
        battleBackground.sprite = background;
        battleScene.SetActive(true);

        activeBattlers.Clear();
        partyStats.Clear();
        for (int i = 0; i < GameManager.instance.partyMember.Length; i++)
        {
            int member = GameManager.instance.partyMember[i];
            // Empty slots (-1) and members whose stats object is inactive get no battler, so slot
            // i and the battler's index in activeBattlers can differ. Positions follow the slot,
            // and the prefab follows the member id.
            if (member != -1 && GameManager.instance.playerStats[member].gameObject.activeInHierarchy)
            {
                CharStats stats = GameManager.instance.playerStats[member];
                BattleChar newPlayer = Instantiate(playerPrefabs[member], playerPositions[i].position, playerPositions[i].rotation);
                newPlayer.transform.SetParent(playerPositions[i]);
                newPlayer.charName = LocalizationManager.instance.GetLocalizedText(LocalizationFilesCode.hotspots, stats.charName);
                newPlayer.currentHp = stats.currentHp;
                newPlayer.maxHp = stats.maxHp;
                newPlayer.currentMp = stats.currentMp;
                newPlayer.maxMp = stats.maxMp;
                newPlayer.atk = stats.atk;
                newPlayer.def = stats.def;
                newPlayer.wpnPwr = stats.wpnPwr;
                newPlayer.armPwr = stats.armPwr;
                activeBattlers.Add(newPlayer);
                partyStats.Add(stats);
            }
        }

        for (int i = 0; i < battleToStart.enemies.Length; i++)
        {
            // enemyPositions needs at least as many entries as the battle has enemies. Enemies
            // start with whatever stats their prefab carries.
            BattleChar newEnemy = Instantiate(battleToStart.enemies[i], enemyPositions[i].position, enemyPositions[i].rotation);
            newEnemy.transform.SetParent(enemyPositions[i]);
            activeBattlers.Add(newEnemy);
        }

        // The first battler with HP left acts first, so a party member already at 0 HP is passed
        // over.
        currentTurn = activeBattlers.FindIndex(b => b.currentHp > 0);
        turnWaiting = true;
        UpdateUIStats();
    }

    /// <summary>
    /// Ends the battle when one side is down; otherwise passes the turn to the next battler that is
    /// not down, wrapping at the end of the list.
    /// </summary>
    public void NextTurn()
    {
        magicMenu.SetActive(false);
        itemMenu.SetActive(false);
        targetMenu.SetActive(false);
        backButton.SetActive(false);
        UpdateUIStats();

        bool allEnemiesDead = true;
        bool allPlayersDead = true;
        foreach (BattleChar battler in activeBattlers)
        {
            if (battler.currentHp > 0)
            {
                if (battler.isPlayer)
                {
                    allPlayersDead = false;
                }
                else
                {
                    allEnemiesDead = false;
                }
            }
        }

        // If both sides are down at once, allEnemiesDead wins the check and the battle counts as a
        // victory.
        if (allEnemiesDead || allPlayersDead)
        {
            battleActive = false;
            uiButtonsHolder.SetActive(false);
            StartCoroutine(allEnemiesDead ? EndBattleCo() : GameOverCo());
            return;
        }

        // The loop always ends, because the check above ensures a living battler. Example: with
        // two party members and three enemies, currentTurn 4 gives (4 + 1) % 5 = 0; if battler 0
        // is at 0 HP, the loop steps on to 1.
        do
        {
            currentTurn = (currentTurn + 1) % activeBattlers.Count;
        } while (activeBattlers[currentTurn].currentHp <= 0);

        turnWaiting = true;
    }

    IEnumerator EnemyMoveCo()
    {
        // During both pauses turnWaiting stays false, so Update does not dispatch another turn.
        yield return new WaitForSeconds(1f);

        List<int> players = new List<int>();
        for (int i = 0; i < activeBattlers.Count; i++)
        {
            if (activeBattlers[i].isPlayer && activeBattlers[i].currentHp > 0)
            {
                players.Add(i);
            }
        }

        string[] moves = activeBattlers[currentTurn].movesAvailable;
        // Random.Range with int bounds excludes the upper bound, so each living party member and
        // each of the attacker's moves is equally likely.
        DealDamage(players[Random.Range(0, players.Count)], moves[Random.Range(0, moves.Length)]);

        yield return new WaitForSeconds(1f);
        NextTurn();
    }

    /// <summary>
    /// Damage is the move's power scaled by the attacker's atk + wpnPwr over the target's def +
    /// armPwr. What enemies deal is also scaled by the difficulty, 3 being the norm.
    /// </summary>
    public void DealDamage(int target, string moveName)
    {
        // The attacker is always the battler whose turn it is, so this must run before NextTurn
        // moves currentTurn on.
        BattleChar attacker = activeBattlers[currentTurn];
        BattleChar defender = activeBattlers[target];
        // moveName must match a moveName in movesList; otherwise Array.Find gives null.
        BattleMove move = System.Array.Find(movesList, m => m.moveName == moveName);

        Instantiate(move.myVfx, defender.transform.position, defender.transform.rotation);

        float attackPower = attacker.atk + attacker.wpnPwr;
        float defencePower = defender.def + defender.armPwr;
        // Example: movePower 10, with atk 8 and wpnPwr 2 against def 4 and armPwr 1, gives 10 * 10
        // / 5 = 20.
        int damage = Mathf.RoundToInt(move.movePower * attackPower / defencePower);
        if (!attacker.isPlayer)
        {
            // Integer arithmetic: at difficulty 2, 20 * 2 / 3 = 40 / 3 = 13, truncated.
            damage = damage * GameManager.instance.difficulty / 3;
        }

        // HP stops at 0, which is the value NextTurn and the target lists treat as down.
        defender.currentHp = Mathf.Max(defender.currentHp - damage, 0);
        Debug.Log(attacker.charName + " uses " + moveName + " on " + defender.charName + ": " + damage + " damage");
        Instantiate(myDamageNumber, defender.transform.position, defender.transform.rotation).SetDamage(damage, 0);
        UpdateUIStats();
    }

    public void UpdateUIStats()
    {
        for (int i = 0; i < playerName.Length; i++)
        {
            // Row i shows activeBattlers[i], which is correct only because party battlers come
            // first. Rows past the party are hidden.
            bool shown = i < partyStats.Count;
            playerName[i].gameObject.SetActive(shown);
            playerHp[i].gameObject.SetActive(shown);
            playerMp[i].gameObject.SetActive(shown);
            if (shown)
            {
                playerName[i].text = activeBattlers[i].charName;
                playerHp[i].text = activeBattlers[i].currentHp + "/" + activeBattlers[i].maxHp;
                playerMp[i].text = activeBattlers[i].currentMp + "/" + activeBattlers[i].maxMp;
            }
        }
    }

    public void Attack()
    {
        // A plain attack uses the first move in the battler's list.
        OpenTargetMenu(activeBattlers[currentTurn].movesAvailable[0]);
    }

    public void OpenTargetMenu(string moveName)
    {
        List<int> enemies = new List<int>();
        for (int i = 0; i < activeBattlers.Count; i++)
        {
            if (!activeBattlers[i].isPlayer && activeBattlers[i].currentHp > 0)
            {
                enemies.Add(i);
            }
        }

        for (int i = 0; i < targetButtons.Length; i++)
        {
            // Every button is switched, including those ShowTargets will hide, so none stays in
            // item mode from an earlier choice.
            targetButtons[i].isAttacking = true;
            targetButtons[i].moveName = moveName;
        }
        ShowTargets(enemies);
    }

    public void OpenMagic()
    {
        magicMenu.SetActive(true);
        backButton.SetActive(true);
        string[] moves = activeBattlers[currentTurn].movesAvailable;

        for (int i = 0; i < magicButtons.Length; i++)
        {
            // Button i shows the battler's move i. Moves beyond the number of buttons get no
            // button, and spare buttons are hidden.
            magicButtons[i].gameObject.SetActive(i < moves.Length);
            if (i < moves.Length)
            {
                magicButtons[i].spellName = moves[i];
                magicButtons[i].spellCost = System.Array.Find(movesList, m => m.moveName == moves[i]).moveCost;
                magicButtons[i].nameText.text = magicButtons[i].spellName;
                magicButtons[i].costText.text = magicButtons[i].spellCost.ToString();
            }
        }
    }

    /// <summary>
    /// Lists the held consumables; ItemButton.Press then opens the target choice.
    /// </summary>
    public void OpenItems()
    {
        itemMenu.SetActive(true);
        backButton.SetActive(true);
        // SortItem runs before the slots are read. Button i then shows itemsHeld slot i, and
        // buttonID records that index.
        GameManager.instance.SortItem();

        for (int i = 0; i < itemButtons.Length; i++)
        {
            itemButtons[i].buttonID = i;
            Item heldItem = GameManager.instance.itemsHeld[i] != -1 ? GameManager.instance.GetItemDetails(GameManager.instance.itemsHeld[i]) : null;
            // Empty slots (-1) and items that are not consumables hide their button.
            bool shown = heldItem != null && heldItem.myItemData.myItemType == ItemData.ItemType.Consumable;
            itemButtons[i].gameObject.SetActive(shown);
            if (shown)
            {
                itemButtons[i].buttonImage.sprite = heldItem.myItemData.itemSprite;
                itemButtons[i].amountText.text = GameManager.instance.numberOfItems[i].ToString();
            }
        }
    }

    /// <summary>
    /// Offers targets by the item's ItemTarget: -1 stands for all the party, -2 for all enemies.
    /// </summary>
    public void OpenTargetItemMenu(Item itemToUse)
    {
        List<int> targets = new List<int>();
        // An ItemTarget not handled below leaves targets empty, so no target button is shown.
        switch (itemToUse.myItemData.myItemTarget)
        {
            case ItemData.ItemTarget.OneChar:
            case ItemData.ItemTarget.OneDeadChar:
            case ItemData.ItemTarget.OneEn:
                // Party members are listed whatever their HP, while enemies must be alive.
                // Example: in a party of two with one member at 0 HP, both are offered for
                // OneChar.
                bool onPlayers = itemToUse.myItemData.myItemTarget != ItemData.ItemTarget.OneEn;
                for (int i = 0; i < activeBattlers.Count; i++)
                {
                    if (activeBattlers[i].isPlayer == onPlayers && (onPlayers || activeBattlers[i].currentHp > 0))
                    {
                        targets.Add(i);
                    }
                }
                break;
            case ItemData.ItemTarget.AllChar:
                targets.Add(-1);
                break;
            case ItemData.ItemTarget.AllEn:
                targets.Add(-2);
                break;
            case ItemData.ItemTarget.Caster:
                targets.Add(currentTurn);
                break;
        }

        itemMenu.SetActive(false);
        for (int i = 0; i < targetButtons.Length; i++)
        {
            targetButtons[i].isAttacking = false;
            targetButtons[i].itemToUse = itemToUse;
        }
        ShowTargets(targets);
    }

    private void ShowTargets(List<int> targets)
    {
        targetMenu.SetActive(true);
        backButton.SetActive(true);

        for (int i = 0; i < targetButtons.Length; i++)
        {
            // Button i gets target i in list order; targets beyond the number of buttons cannot be
            // chosen.
            targetButtons[i].gameObject.SetActive(i < targets.Count);
            if (i < targets.Count)
            {
                targetButtons[i].activeBattlerTarget = targets[i];
                targetButtons[i].targetName.text = targets[i] == -1 ? "All" : targets[i] == -2 ? "All enemies" : activeBattlers[targets[i]].charName;
            }
        }
    }

    public void Back()
    {
        // Only the sub-menus close; turnWaiting and uiButtonsHolder are untouched, so the turn
        // stays with the same party member.
        magicMenu.SetActive(false);
        itemMenu.SetActive(false);
        targetMenu.SetActive(false);
        backButton.SetActive(false);
    }

    public void BattleNotice(string notice)
    {
        battleNotice.myText.text = notice;
        battleNotice.Activate();
    }

    /// <summary>
    /// Hands the party's HP and MP back to CharStats and opens the reward screen.
    /// </summary>
    IEnumerator EndBattleCo()
    {
        yield return new WaitForSeconds(1f);

        // Relies on partyStats[i] matching activeBattlers[i]. This copy must happen before the
        // battlers are destroyed and the list is cleared.
        for (int i = 0; i < partyStats.Count; i++)
        {
            partyStats[i].currentHp = activeBattlers[i].currentHp;
            partyStats[i].currentMp = activeBattlers[i].currentMp;
        }

        foreach (BattleChar battler in activeBattlers)
        {
            Destroy(battler.gameObject);
        }
        activeBattlers.Clear();
        battleScene.SetActive(false);

        BattleReward.instance.OpenRewardScreen(rewardItems, rewardExp);
    }

    /// <summary>
    /// The party is down: after a notice, back to the title as the accessible menu's quit does.
    /// </summary>
    IEnumerator GameOverCo()
    {
        BattleNotice("Game Over");
        yield return new WaitForSeconds(2f);
        AccessibilityUI.instance.QuitGame();
    }
}
