// Stand-in for the scene and prefab files that the Unity player would load: the scenes "Main" and "Game" and
// the prefabs, built in code with the objects, components and serialized fields that the scripts look up or
// reference, and the buttons a player clicks, wired as the Unity editor would.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static class Scenes
{
    internal static void Register()
    {
        Engine.scenes["Main"] = MainScene;
        Engine.scenes["Game"] = GameScene;
        // Unity's Resources.Load reads a prefab from an asset in a Resources folder. Here the two
        // shop entry prefabs are built in code and put into Resources.prefabs under the same
        // paths, so Resources.Load<GameObject> finds them.
        Resources.prefabs["Prefabs/ButtonWeapon"] = Prefab(SellButton("ButtonWeapon", "Weapon", "ImageWeapon"));
        Resources.prefabs["Prefabs/ButtonItem"] = Prefab(SellButton("ButtonItem", "Item", "ImageItem"));
    }

    static void MainScene()
    {
        var gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.weaponList = new List<WeaponAbility>();
        gameManager.itemList = new List<ItemData>();

        var audio = Make("AudioManager").AddComponent<AudioManager>();
        audio.sourceClick = Source("SourceClick", audio.transform, "click");
        audio.sourceBuyConfirm = Source("SourceBuyConfirm", audio.transform, "buyConfirm");
        audio.sourceBuy = Source("SourceBuy", audio.transform, "buy");
        audio.sourceBuyFailed = Source("SourceBuyFailed", audio.transform, "buyFailed");
        audio.sourceUpgrade = Source("SourceUpgrade", audio.transform, "upgrade");
        audio.sourceBgm = Source("SourceBgm", audio.transform, null);
        audio.sourceBgm.loop = true;
        Set(audio, "bgmClip", new[] { new AudioClip("main"), new AudioClip("game") });

        var ui = Make("UIManager").AddComponent<UIManager>();
        var canvas = Canvas(ui);

        var panelMain = Make("PanelMain", canvas);
        Button("Start", panelMain, ui.ShowSelectMap);
        Button("Shop", panelMain, ui.ShowShop);
        Button("Option", panelMain, ui.ShowOption);
        Button("Quit", panelMain, ui.GameQuit);
        Button("Cheat", panelMain, ui.CheatGold);

        var panelShop = Make("PanelShop", canvas, active: false);
        var shop = panelShop.AddComponent<ShopManager>();
        Button("TabAll", panelShop, ui.ShowAll);
        Button("TabWeapon", panelShop, ui.ShowWeapon);
        Button("TabItem", panelShop, ui.ShowItem);
        Button("Back", panelShop, ui.ShowMain);
        var scrollSellList = Make("ScrollSellList", panelShop.transform);

        var panelBuy = Make("PanelBuy", canvas, active: false);
        Button("Buy", panelBuy, shop.Buy);
        Button("Cancel", panelBuy, shop.CloseBuy);

        var panelUpgrade = Make("PanelUpgrade", canvas, active: false);
        var imageUpgrade = Make("ImageUpgrade", panelUpgrade.transform).transform;
        Make("ImageWeapon", imageUpgrade).AddComponent<Image>();
        foreach (var name in new[] { "TextPrice", "TextPrevAd", "TextNextAd" })
            Make(name, imageUpgrade).AddComponent<Text>();
        Button("Upgrade", panelUpgrade, shop.UpgradeToGold);
        Button("Cancel", panelUpgrade, shop.CloseUpgrade);

        var panelEquip = Make("PanelEquip", canvas, active: false);
        var equip = panelEquip.AddComponent<EquipManager>();
        var slots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            slots[i] = Button("Slot" + i, panelEquip, () => equip.EquipWeapon(index));
            slots[i].AddComponent<Image>();
        }
        Button("Close", panelEquip, ui.CloseEquip);
        Set(equip, "uiManager", ui, "buttonSlot", slots);

        var panelSelectMap = Make("PanelSelectMap", canvas, active: false);
        for (int i = 0; i < 7; i++)
        {
            int stage = i;
            Button("Stage" + (i + 1), panelSelectMap, () => ui.LoadGame(stage));
        }
        Button("Back", panelSelectMap, ui.ShowMain);

        var panelOption = Make("PanelOption", canvas, active: false);
        var toggleBgm = Make("ToggleBgm", panelOption.transform).AddComponent<Toggle>();
        toggleBgm.onValueChanged.AddListener(on => ui.ToggleBgm());
        var toggleSound = Make("ToggleSound", panelOption.transform).AddComponent<Toggle>();
        toggleSound.onValueChanged.AddListener(on => ui.ToggleSound());
        Button("TabAudio", panelOption, ui.ShowAudio);
        Button("TabAchievemnt", panelOption, ui.ShowAchievemnt);
        Button("TabData", panelOption, ui.ShowData);
        var panelAudio = Make("PanelAudio", panelOption.transform);
        var panelAchievemnt = Make("PanelAchievemnt", panelOption.transform, active: false);
        var panelData = Make("PanelData", panelOption.transform, active: false);
        Button("Back", panelOption, ui.ShowMain);

        Set(shop, "scrollSellList", scrollSellList, "panelBuy", panelBuy, "panelUpgrade", panelUpgrade, "equipManager", equip, "uiManager", ui);
        Set(ui, "panelMain", panelMain, "panelShop", panelShop, "panelOption", panelOption, "panelSelectMap", panelSelectMap,
            "panelAudio", panelAudio, "panelAchievemnt", panelAchievemnt, "panelData", panelData, "panelEquip", panelEquip,
            "scrollSellList", scrollSellList, "gameManager", gameManager, "shopManager", shop, "toggleBgm", toggleBgm, "toggleSound", toggleSound);
    }

    static void GameScene()
    {
        var ui = Make("UIManager").AddComponent<UIManager>();
        var canvas = Canvas(ui);

        var weapon = Make("Weapon", canvas);
        var weaponManager = weapon.AddComponent<WeaponManager>();
        weapon.AddComponent<Image>();
        weapon.AddComponent<BoxCollider2D>();

        // the monsters come out of the SpawnZone, on the left, and walk right
        var spawnZone = Make("SpawnZone", canvas, 100, 540);
        var monsterManager = spawnZone.AddComponent<MonsterManager>();
        monsterManager.monsterList = new List<Monster>();
        monsterManager.hitSource = Source("HitSource", spawnZone.transform, null);
        monsterManager.deadSource = Source("DeadSource", spawnZone.transform, null);
        var monster = Make("Monster");
        var monsterController = monster.AddComponent<MonsterController>();
        monster.AddComponent<Image>();
        monster.AddComponent<BoxCollider2D>();
        monster.AddComponent<Rigidbody2D>();
        Set(monsterController, "sliderHp", Make("SliderHp", monster.transform, 0, 70).AddComponent<Slider>());
        Set(monsterManager, "monster", Prefab(monster), "hitClip", Clips("hit", 7), "deadClip", Clips("dead", 7));

        var stageClear = Make("StageClear", canvas, active: false);
        var image = Make("Image", stageClear.transform);
        image.AddComponent<Image>();
        Make("TextReward", image.transform).AddComponent<Text>();
        Make("Icon", image.transform).AddComponent<Image>();
        Button("Main", stageClear, ui.LoadMain);

        var buttonChangeWeapon = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            int index = i;
            buttonChangeWeapon[i] = Button("ButtonChangeWeapon" + i, canvas.gameObject, () => weaponManager.ChangeWeapon(index));
            buttonChangeWeapon[i].AddComponent<Image>();
        }
        Button("Main", canvas.gameObject, ui.LoadMain);

        var bullet = Make("Bullet");
        bullet.AddComponent<Image>();
        bullet.AddComponent<BoxCollider2D>().size = new Vector2(20, 10);
        bullet.AddComponent<BulletController>();
        Set(weaponManager, "canvas", canvas.gameObject, "stageClear", stageClear, "hitEffect", Prefab(Make("HitEffect")),
            "slashEffect", Prefab(Make("SlashEffect")), "shotEffect", Prefab(Make("ShotEffect")), "bullet", Prefab(bullet),
            "weaponSource", weapon.AddComponent<AudioSource>(), "weaponClip", Clips("weapon", 10),
            "weaponImage", Enumerable.Range(0, 10).Select(i => Resources.Load<Sprite>("Sprites/UI/Icons/weapon" + i)).ToArray(),
            "buttonChangeWeapon", buttonChangeWeapon);
    }

    // the Canvas with the HUD
    static Transform Canvas(UIManager ui)
    {
        var canvas = Make("Canvas").transform;
        Set(ui, "textGold", Make("TextGold", canvas).AddComponent<Text>(), "textAd", Make("TextAd", canvas).AddComponent<Text>(),
            "textLevel", Make("TextLevel", canvas).AddComponent<Text>(), "textDiamond", Make("TextDiamond", canvas).AddComponent<Text>(),
            "sliderExp", Make("SliderExp", canvas).AddComponent<Slider>());
        return canvas;
    }

    static GameObject SellButton(string name, string tag, string image)
    {
        var button = Make(name);
        button.tag = tag;
        button.AddComponent<Button>();
        foreach (var text in new[] { "TextName", "TextPerformance", "TextPrice" })
            Make(text, button.transform).AddComponent<Text>();
        Make(image, button.transform).AddComponent<Image>();
        if (tag == "Weapon")
        {
            button.transform.Find(image).gameObject.AddComponent<Button>();
            Make("ButtonEquip", button.transform).AddComponent<Button>();
        }
        return button;
    }

    static GameObject Prefab(GameObject root)
    {
        Engine.MakePrefab(root);
        return root;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Button(string name, GameObject parent, UnityAction call)
    {
        var button = Make(name, parent.transform);
        button.AddComponent<Button>().onClick.AddListener(call);
        return button;
    }

    static AudioSource Source(string name, Transform parent, string clip)
    {
        var source = Make(name, parent).AddComponent<AudioSource>();
        source.clip = clip == null ? null : new AudioClip(clip);
        return source;
    }

    static AudioClip[] Clips(string name, int count) => Enumerable.Range(0, count).Select(i => new AudioClip(name + i)).ToArray();

    // serialized fields, private ones too, as the editor sets them: name, value, name, value...
    static void Set(object target, params object[] fields)
    {
        // The fields come in pairs, a name and then its value, and are set by reflection. A name
        // that matches no instance field makes GetField return null, so SetValue throws at once.
        for (int i = 0; i < fields.Length; i += 2)
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
    }
}
