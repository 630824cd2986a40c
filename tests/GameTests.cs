/*
 * The game is played here as a player would play it, through the Player host. Each test builds a
 * new Player, which resets the engine and both static managers, and then sends commands or clicks
 * paths. It then checks the text of Show() or reads GameManager.instance directly. The helpers
 * build on each other: Run sends commands and insists each prints nothing, Panels and Count filter
 * the screen text, Armed buys and equips weapons and then enters stage 1, and Fight keeps the
 * mouse held over the newest monster one frame at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game, played through the host as a player would: commands, clicks and the screen.
// One class: the game and the engine stand-in are static, so the tests run one at a time.
public class GameTests
{
    /// <summary>
    /// Shop entries are clicked by index, since every entry of one kind has the same name and Click
    /// takes a number as a child index. In the full list the weapons are at 0 to 9 and the items at
    /// 10 to 13, so a weapon's id is also its index here.
    /// </summary>
    const string List = "click Canvas/PanelShop/ScrollSellList/";

    /// <summary>
    /// Any printed text (an unknown command, no active object, no button at the path) fails the
    /// assertion, so a wrong path stops the test at that command.
    /// </summary>
    static void Run(Player player, params string[] commands)
    {
        foreach (var command in commands)
            Assert.Equal("", player.Command(command));
    }

    /// <summary>
    /// Show skips inactive objects and their children, and appends what an object shows after its
    /// path. So only panels with no Text, Slider, Toggle, Image or collider give a bare line, and
    /// this keeps those at most two Panel levels deep, joined by spaces.
    /// </summary>
    static string Panels(Player player) =>
        string.Join(" ", player.Show().Split('\n').Where(line => Regex.IsMatch(line, @"^Canvas/Panel\w+(/Panel\w+)?$")));

    /// <summary>
    /// Counts the lines of the screen that match the pattern anywhere, unless the pattern anchors
    /// itself with ^ or $.
    /// </summary>
    static int Count(Player player, string pattern) => player.Show().Split('\n').Count(line => Regex.IsMatch(line, pattern));

    // buys the weapons with cheated gold and equips them into the slots in order, then starts stage 1
    static Player Armed(params int[] weapons)
    {
        // A new Player starts at 380 gold, as StartShowsTheNewPlayersHud checks.
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Shop");
        for (int slot = 0; slot < weapons.Length; slot++)
        {
            // CheatGold adds 10000 gold per call (see CheatGivesTenThousandGold), so this loops at
            // most a few times even for the dearest weapon.
            while (GameManager.instance.GetGold() < GameManager.instance.weaponList[weapons[slot]]._price)
                GameManager.instance.CheatGold();
            // The entry click opens PanelBuy, Buy pays, ButtonEquip opens PanelEquip with this
            // weapon chosen, and the slot click stores it in slot number slot. Close then goes
            // back to the shop for the next weapon.
            Run(player, List + weapons[slot], "click Canvas/PanelBuy/Buy", List + weapons[slot] + "/ButtonEquip",
                "click Canvas/PanelEquip/Slot" + slot, "click Canvas/PanelEquip/Close");
        }
        // The Frame after the Stage1 click also runs the first frame of the Game scene, so the
        // caller finds the stage already loaded.
        Run(player, "click Canvas/PanelShop/Back", "click Canvas/PanelMain/Start", "click Canvas/PanelSelectMap/Stage1");
        return player;
    }

    static List<MonsterController> Monsters()
    {
        // The monsters are children of SpawnZone, and so are its two AudioSource objects. Those
        // have no MonsterController and are dropped by the null filter.
        var zone = GameObject.Find("SpawnZone").transform;
        return Enumerable.Range(0, zone.childCount).Select(i => zone.GetChild(i).GetComponent<MonsterController>()).Where(m => m != null).ToList();
    }

    /// <summary>
    /// At spawn hp equals the slider's maxValue (asserted in AStageSpawnsItsMonstersThatWalkRight),
    /// so hp below it means the monster was hit.
    /// </summary>
    static float MaxHp(MonsterController monster) => monster.transform.Find("SliderHp").GetComponent<Slider>().maxValue;

    // holds the button with the weapon on the newest monster, a frame at a time, until done
    static void Fight(Player player, Func<bool> done, int frames = 20000)
    {
        // The button stays down for the whole fight. Each step runs exactly one frame: a mouse
        // command runs one, and "wait 0" runs Max(1, Round(0 * 60)) = 1. The newest monster is the
        // last child that still has a MonsterController.
        Run(player, "down");
        for (int i = 0; i < frames && !done(); i++)
        {
            var monster = Monsters().LastOrDefault();
            Run(player, monster == null ? "wait 0" : FormattableString.Invariant($"mouse {monster.transform.position.x + 31} {monster.transform.position.y - 26}"));
        }
        // If frames steps pass without done, the test fails here rather than looping on.
        Assert.True(done());
    }

    [Fact]
    public void StartShowsTheNewPlayersHud()
    {
        var screen = new Player().Show();
        // The values of a new player, level 1 with 380 gold, 10 diamonds, 0 attack and 0 of 10
        // exp, each on a line of its own.
        foreach (var shown in new[] { "TextLevel \"1\"", "TextGold \"380\"", "TextDiamond \"10\"", "TextAd \"0\"", "SliderExp 0/10" })
            Assert.Contains("Canvas/" + shown + "\n", screen);
    }

    [Fact]
    public void MenusSwitchThePanels()
    {
        var player = new Player();
        // At the start PanelMain is the only visible panel.
        Assert.Equal("Canvas/PanelMain", Panels(player));
        Run(player, "click Canvas/PanelMain/Shop");
        Assert.Equal("Canvas/PanelShop", Panels(player));
        Run(player, "click Canvas/PanelShop/Back", "click Canvas/PanelMain/Start");
        Assert.Equal("Canvas/PanelSelectMap", Panels(player));
        Run(player, "click Canvas/PanelSelectMap/Back", "click Canvas/PanelMain/Option");
        // PanelAudio is the default tab inside PanelOption, and each tab shows its own sub-panel
        // alone.
        Assert.Equal("Canvas/PanelOption Canvas/PanelOption/PanelAudio", Panels(player));
        Run(player, "click Canvas/PanelOption/TabAchievemnt");
        Assert.Equal("Canvas/PanelOption Canvas/PanelOption/PanelAchievemnt", Panels(player));
        Run(player, "click Canvas/PanelOption/TabData");
        Assert.Equal("Canvas/PanelOption Canvas/PanelOption/PanelData", Panels(player));
        Run(player, "click Canvas/PanelOption/Back");
        Assert.Equal("Canvas/PanelMain", Panels(player));
    }

    [Fact]
    public void ShopListsTenWeaponsAndFourItemsWithTheirFilters()
    {
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Shop");
        var screen = player.Show();
        // 14 entries, each with a non-empty name and a price that ends in a gold or a diamond
        // unit.
        Assert.Equal(14, Count(player, @"ScrollSellList/\d+/TextName ""\S"));
        Assert.Equal(14, Count(player, @"ScrollSellList/\d+/TextPrice ""\d+(골드|다이아)"""));
        Assert.Contains("ScrollSellList/0/TextName \"뿅망치\"\n", screen);
        Assert.Contains("ScrollSellList/0/TextPerformance \"두더지 대신 뚝배기를 때려보자\\n\\n +1데미지\"\n", screen);
        Assert.Contains("ScrollSellList/0/TextPrice \"300골드\"\n", screen);
        Assert.Contains("ScrollSellList/13/TextName \"사제의 축복\"\n", screen);
        Assert.Contains("ScrollSellList/13/TextPerformance \"1판동안 경험치를 3배 획득한다.\\n\\n남은 횟수 : 0회\"\n", screen);
        Assert.Contains("ScrollSellList/13/TextPrice \"7다이아\"\n", screen);

        Run(player, "click Canvas/PanelShop/TabWeapon");
        // The tabs hide the entries of the other kind instead of removing them, so only the
        // visible entry lines are counted.
        Assert.Equal(10, Count(player, @"ScrollSellList/\d+ \(ButtonWeapon"));
        Assert.Equal(0, Count(player, @"ScrollSellList/\d+ \(ButtonItem"));
        Run(player, "click Canvas/PanelShop/TabItem");
        Assert.Equal(0, Count(player, @"ScrollSellList/\d+ \(ButtonWeapon"));
        Assert.Equal(4, Count(player, @"ScrollSellList/\d+ \(ButtonItem"));
        Run(player, "click Canvas/PanelShop/TabAll");
        Assert.Equal(14, Count(player, @"ScrollSellList/\d+ \("));
    }

    [Fact]
    public void BuyingAWeaponTakesItsGoldOnlyWhenThereIsEnough()
    {
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Shop", List + 0, "click Canvas/PanelBuy/Buy");
        var screen = player.Show();
        // The price is paid: 380 - 300 = 80. An owned weapon's name gets its level, "+0", its
        // price line is hidden and its ButtonEquip shows.
        Assert.Contains("Canvas/TextGold \"80\"\n", screen);
        Assert.Contains("ScrollSellList/0/TextName \"뿅망치 +0\"\n", screen);
        Assert.DoesNotContain("ScrollSellList/0/TextPrice", screen);
        Assert.Contains("ScrollSellList/0/ButtonEquip\n", screen);

        // Clicking an owned weapon opens nothing, so PanelShop stays the only panel.
        Run(player, List + 0);   // owned: no buy panel
        Assert.Equal("Canvas/PanelShop", Panels(player));

        // Weapon 1 costs 1500 and only 80 is left: the gold, the price line and the hidden
        // ButtonEquip all stay as they were.
        Run(player, List + 1, "click Canvas/PanelBuy/Buy");
        screen = player.Show();
        Assert.Contains("Canvas/TextGold \"80\"\n", screen);
        Assert.Contains("ScrollSellList/1/TextPrice \"1500골드\"\n", screen);
        Assert.DoesNotContain("ScrollSellList/1/ButtonEquip", screen);
    }

    [Fact]
    public void BuyingAnItemTakesItsDiamondsOnlyWhenThereAreEnough()
    {
        var player = new Player();
        // Item 10 costs 10 - 5 = 5 diamonds and its count goes to 1. Item 11 then fails with 5
        // diamonds left and its count stays 0.
        Run(player, "click Canvas/PanelMain/Shop", List + 10, "click Canvas/PanelBuy/Buy");
        var screen = player.Show();
        Assert.Contains("Canvas/TextDiamond \"5\"\n", screen);
        Assert.Contains("ScrollSellList/10/TextPerformance \"1판동안 골드를 2배 획득한다.\\n\\n남은 횟수 : 1회\"\n", screen);

        Run(player, List + 11, "click Canvas/PanelBuy/Buy");
        screen = player.Show();
        Assert.Contains("Canvas/TextDiamond \"5\"\n", screen);
        Assert.Contains("ScrollSellList/11/TextPerformance \"1판동안 골드를 3배 획득한다.\\n\\n남은 횟수 : 0회\"\n", screen);
    }

    [Fact]
    public void UpgradingAnOwnedWeaponRaisesItsLevelAttackAndPrice()
    {
        var player = new Player();
        // ImageWeapon of a weapon not yet owned opens no upgrade panel.
        Run(player, "click Canvas/PanelMain/Shop", List + "0/ImageWeapon");
        Assert.Equal("Canvas/PanelShop", Panels(player));

        Run(player, List + 0, "click Canvas/PanelBuy/Buy", List + "0/ImageWeapon");
        var screen = player.Show();
        // After the purchase 80 gold is left, and the first upgrade costs exactly 80 and raises
        // the attack from 1 to 2.
        Assert.Contains("Canvas/PanelUpgrade/ImageUpgrade/TextPrice \"80골드\"\n", screen);
        Assert.Contains("Canvas/PanelUpgrade/ImageUpgrade/TextNextAd \"2\"\n", screen);

        Run(player, "click Canvas/PanelUpgrade/Upgrade");
        screen = player.Show();
        // 80 - 80 = 0 gold, level +1 and +2 damage on the entry.
        Assert.Contains("Canvas/TextGold \"0\"\n", screen);
        Assert.Contains("ScrollSellList/0/TextName \"뿅망치 +1\"\n", screen);
        Assert.Contains("ScrollSellList/0/TextPerformance \"두더지 대신 뚝배기를 때려보자\\n\\n +2데미지\"\n", screen);

        Run(player, List + "0/ImageWeapon");
        // The next upgrade costs 160. With 0 gold it fails, so the level stays +1 and the gold
        // stays 0.
        Assert.Contains("Canvas/PanelUpgrade/ImageUpgrade/TextPrice \"160골드\"\n", player.Show());
        Run(player, "click Canvas/PanelUpgrade/Upgrade");
        Assert.Contains("ScrollSellList/0/TextName \"뿅망치 +1\"\n", player.Show());
        Assert.Equal(0, GameManager.instance.GetGold());
    }

    [Fact]
    public void EquippingPutsTheWeaponInTheSlot()
    {
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Shop", List + 0, "click Canvas/PanelBuy/Buy", List + "0/ButtonEquip", "click Canvas/PanelEquip/Slot2");
        // Slot 2 holds weapon id 0. The empty slots keep -1, which RefreshEquip shows as the
        // sprite "none".
        Assert.Equal(0, GameManager.instance.GetEquipWeapon(2));
        var screen = player.Show();
        Assert.Contains("Canvas/PanelEquip/Slot0 <none>\n", screen);
        Assert.Contains("Canvas/PanelEquip/Slot1 <none>\n", screen);
        Assert.Contains("Canvas/PanelEquip/Slot2 <weapon0>\n", screen);
        Run(player, "click Canvas/PanelEquip/Close");
        Assert.Equal("Canvas/PanelShop", Panels(player));
    }

    [Fact]
    public void MusicAndSoundFollowTheirToggles()
    {
        var player = new Player();
        // isBgm starts true, so AudioManager.Start plays the main clip. Each click on the toggle
        // flips the music off and back on.
        Assert.Contains("playing SourceBgm: main\n", player.Show());
        Run(player, "click Canvas/PanelMain/Option", "click Canvas/PanelOption/ToggleBgm");
        Assert.DoesNotContain("playing SourceBgm", player.Show());
        Run(player, "click Canvas/PanelOption/ToggleBgm");
        Assert.Contains("playing SourceBgm: main\n", player.Show());

        Run(player, "click Canvas/PanelOption/ToggleSound");
        // player.Click runs no frame, so Show reads the sources right after the tab's click sound
        // would start.
        Assert.Equal("", player.Click("Canvas/PanelOption/TabData"));
        Assert.DoesNotContain("playing SourceClick", player.Show());
        Run(player, "click Canvas/PanelOption/ToggleSound");
        Assert.Equal("", player.Click("Canvas/PanelOption/TabAudio"));
        Assert.Contains("playing SourceClick: click\n", player.Show());

        Run(player, "click Canvas/PanelOption/Back", "click Canvas/PanelMain/Start", "click Canvas/PanelSelectMap/Stage1");
        // Loading the Game scene switches the music to the game clip.
        Assert.Contains("playing SourceBgm: game\n", player.Show());
    }

    [Fact]
    public void CheatGivesTenThousandGold()
    {
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Cheat");
        // 380 + 10000 = 10380.
        Assert.Contains("Canvas/TextGold \"10380\"\n", player.Show());
    }

    [Fact]
    public void AStageSpawnsItsMonstersThatWalkRight()
    {
        var player = Armed();
        Run(player, "wait 1");
        // Armed() with no weapons still enters stage 1, and after one second the Game scene is the
        // active one with the gold unchanged.
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Contains("Canvas/TextGold \"380\"\n", player.Show());
        var monsters = Monsters();
        Assert.NotEmpty(monsters);
        var before = monsters.Select(m => m.transform.position.x).ToList();
        foreach (var monster in monsters)
        {
            Assert.Contains(monster.GetComponent<Image>().sprite.name, new[] { "monster0", "monster1" });
            // Every monster of stage 1 here is one of two kinds, with 6 or 9 hp, placed in the
            // band y = 390 to 690.
            Assert.Contains(monster.hp, new[] { 6, 9 });
            Assert.Equal(monster.hp, MaxHp(monster));
            Assert.InRange(monster.transform.position.y, 390, 690);
        }
        Run(player, "wait 0.5");
        // Half a second is 30 frames, and every monster moved more than 30 to the right in that
        // time.
        Assert.All(monsters.Zip(before), pair => Assert.True(pair.First.transform.position.x > pair.Second + 30));
    }

    [Fact]
    public void MeleeHitsTakeTheAttackAndKillsPayAndLevelUp()
    {
        // Weapon 1 has attack 12 (see ChangeWeaponPutsAnEquippedWeaponInHand), so every hit
        // monster lost exactly 12. That is more than the 6 or 9 hp a stage 1 monster has.
        var player = Armed(1);
        var gameManager = GameManager.instance;
        Fight(player, () => Monsters().Any(m => m.hp < MaxHp(m)));
        var hit = Monsters().Where(m => m.hp < MaxHp(m)).ToList();
        Assert.All(hit, m => Assert.Equal(12, MaxHp(m) - m.hp));

        int gold = gameManager.GetGold();
        // Hit monsters are counted and paid on the next frame: killCount, gold and stageExp each
        // rise by the sums over them.
        Run(player, "wait 0");
        Assert.Equal(hit.Count, gameManager.killCount);
        Assert.Equal(gold + hit.Sum(m => m.gold), gameManager.GetGold());
        Assert.Equal(hit.Sum(m => m.exp), gameManager.stageExp);
        // Exp starts at 0, so with a single kill the player's exp equals that monster's exp.
        if (hit.Count == 1)
            Assert.Equal(hit[0].exp, gameManager.GetExp());

        int kills = 0;
        // kills keeps the killCount seen on the last frame still at level 1, so a level-up by
        // exactly one more kill is told apart from one by several kills in a single frame.
        Fight(player, () =>
        {
            if (gameManager.GetLevel() == 1)
                kills = gameManager.killCount;
            return gameManager.GetLevel() == 2;
        });
        if (gameManager.killCount == kills + 1)
            Assert.Equal(0, gameManager.GetExp());
        // After the first level-up the next level needs 26 exp, and the diamonds rose from 10 to
        // between 12 and 14.
        Assert.Equal(26, gameManager.GetMaxExp());
        Assert.InRange(gameManager.GetDiamond(), 12, 14);
    }

    [Fact]
    public void GunBulletsFlyToTheMonstersAndHit()
    {
        // Slot 0 holds weapon 3 and slot 1 holds weapon 5. The mouse is set far to the right, 50
        // below the first monster's row, before the button goes down.
        var player = Armed(3, 5);
        var row = Monsters()[0].transform.position.y;
        Run(player, FormattableString.Invariant($"mouse 1500 {row - 50}"), "down");
        MonsterController hit = null;
        for (int i = 0; i < 120 && hit == null; i++)
        {
            Run(player, "wait 0");
            hit = Monsters().FirstOrDefault(m => m.hp < MaxHp(m));
        }
        Assert.NotNull(hit);
        // One bullet of weapon 3 takes 108 hp.
        Assert.Equal(108, MaxHp(hit) - hit.hp);

        // the Winchester shoots three; those that meet no monster leave the screen
        Run(player, "up", "click Canvas/ButtonChangeWeapon1", "mouse 1500 100", "down", "up");
        // One click with weapon 5 adds three bullets directly under Canvas. They share a name, so
        // Show gives them index paths.
        Assert.Equal(3, Count(player, @"^Canvas/\d+ \(Bullet\(Clone\)\)"));
        // After two seconds no bullet is left anywhere on the screen.
        Run(player, "wait 2");
        Assert.Equal(0, Count(player, @"\(Bullet\(Clone\)\)"));
    }

    [Fact]
    public void ChangeWeaponPutsAnEquippedWeaponInHand()
    {
        var player = Armed(0, 1);
        // Slot 0's weapon is in hand at the start of the stage.
        Assert.Contains("Canvas/Weapon <weapon0>", player.Show());
        Run(player, "click Canvas/ButtonChangeWeapon1");
        var screen = player.Show();
        Assert.Contains("Canvas/Weapon <weapon1>", screen);
        // The HUD shows the attack of the weapon in hand, 12 for weapon 1.
        Assert.Contains("Canvas/TextAd \"12\"\n", screen);
        Run(player, "click Canvas/ButtonChangeWeapon2");   // an empty slot changes nothing
        Assert.Contains("Canvas/Weapon <weapon1>", player.Show());
        Assert.Equal(12, GameManager.instance.GetAd());
    }

    [Fact]
    public void AGoldItemIsUsedAtTheStartAndDoublesTheGold()
    {
        // Item 10 is bought first. The gold from one cheat then pays for weapon 1, which goes into
        // slot 0 before stage 1 starts.
        var player = new Player();
        Run(player, "click Canvas/PanelMain/Shop", List + 10, "click Canvas/PanelBuy/Buy");
        var gameManager = GameManager.instance;
        gameManager.CheatGold();
        Run(player, List + 1, "click Canvas/PanelBuy/Buy", List + "1/ButtonEquip", "click Canvas/PanelEquip/Slot0",
            "click Canvas/PanelShop/Back", "click Canvas/PanelMain/Start", "click Canvas/PanelSelectMap/Stage1");
        // Starting the stage used the only gold item, so its count is back to 0.
        Assert.Equal(0, gameManager.itemList[0]._count);

        Fight(player, () => Monsters().Any(m => m.hp <= 0));
        var dying = Monsters().Where(m => m.hp <= 0).ToList();
        int gold = gameManager.GetGold();
        Run(player, "wait 0");
        // Monsters with hp <= 0 are paid on the next frame, and each one's gold counts twice both
        // in the total and in stageGold.
        Assert.Equal(gold + 2 * dying.Sum(m => m.gold), gameManager.GetGold());
        Assert.Equal(2 * dying.Sum(m => m.gold), gameManager.stageGold);
    }

    [Fact]
    public void TheBossComesAfterThirtyKillsAndItsDeathClearsTheStage()
    {
        // Weapon 2 alone goes into slot 0.
        var player = Armed(2);
        var gameManager = GameManager.instance;
        int gold = 0, stageGold = 0, stageExp = 0;
        Fight(player, () =>
        {
            var monsters = Monsters();
            var boss = monsters.FirstOrDefault(m => m.isBoss);
            // A boss may exist only after 30 kills, and it is drawn at 1.8 times the size.
            Assert.True(boss == null || gameManager.killCount >= 30 && boss.transform.localScale.x == 1.8f);
            // Until the boss is dead, the fight ends only when StageClear shows. On the frame
            // where its hp reaches 0, the expected totals are taken, with the pay of every monster
            // dying in that frame included.
            if (boss == null || boss.hp > 0)
                return GameObject.Find("StageClear") != null;
            // the boss dies on the next frame, last of the monsters that die with it
            var dying = monsters.Where(m => m.hp <= 0).ToList();
            gold = gameManager.GetGold() + dying.Sum(m => m.gold);
            stageGold = gameManager.stageGold + dying.Sum(m => m.gold);
            stageExp = gameManager.stageExp + dying.Sum(m => m.exp);
            return false;
        });
        // The reward is half of the stage's gold and exp, in integer division: stageGold 75 gives
        // 37. The gold total rises by the same half.
        Assert.Contains($"StageClear/Image/TextReward \"보상 : 골드 + {stageGold / 2}     경험치 + {stageExp / 2}\"\n", player.Show());
        Assert.Equal(gold + stageGold / 2, gameManager.GetGold());
        // clearStage records index 0, the Stage1 button's stage.
        Assert.Equal(0, gameManager.clearStage);
        Run(player, "up", "wait 1");
        // After the clear, with the button up, no monster is left under SpawnZone one second
        // later.
        Assert.Empty(Monsters());
    }

    [Fact]
    public void BackToMainKeepsTheStateWithOneGameManager()
    {
        var player = Armed(1);
        Fight(player, () => GameManager.instance.killCount > 0);
        int gold = GameManager.instance.GetGold();
        // Canvas/Main leaves the stage in the middle of the fight, after at least one kill.
        Run(player, "up", "click Canvas/Main", "click Canvas/PanelMain/Shop");
        var screen = player.Show();
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Contains($"Canvas/TextGold \"{gold}\"\n", screen);
        // The gold, the owned weapon 1 and the music survive the trip back, and killCount is reset
        // to 0.
        Assert.Contains("ScrollSellList/1/TextName \"회초리 +0\"\n", screen);
        Assert.Equal(0, GameManager.instance.killCount);
        // The GameManager and AudioManager of the new Main scene destroyed themselves, so one root
        // object of each remains.
        Assert.Equal(1, Count(player, "^GameManager$"));
        Assert.Equal(1, Count(player, "^AudioManager$"));
        Assert.Contains("playing SourceBgm: main\n", screen);
    }

    [Fact]
    public void QuitEndsTheHost()
    {
        var player = new Player();
        // Quit ends the game through Application.Quit, which the host reports as quit.
        Run(player, "click Canvas/PanelMain/Quit");
        Assert.True(player.quit);
    }
}
