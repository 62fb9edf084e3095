// The two scenes, built from the game's real classes as Unity builds them from the scene files: objects,
// components, inspector values, prefabs as inactive templates and the layout the code implies. Art is blank,
// named after what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Holds every object Obj has made since the last Fill. Fill walks the list and then clears it,
    /// so each scene's Fill sees only that scene's objects.
    /// </summary>
    static readonly List<GameObject> built = new List<GameObject>();

    public static void Register()
    {
        // The builders are registered under the same names that Engine.LoadNow is given.
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Gameplay", Gameplay);
    }

    // Helpers
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        // With false, the object keeps its local position and scale under the new parent.
        if (parent != null) g.transform.SetParent(parent, false);
        // Objects built with active false serve as hidden panels or as templates for copies.
        g.SetActive(active);
        if (tag != null) g.tag = tag;
        built.Add(g);
        return g;
    }

    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    static Sprite Art(string name) => new Sprite { name = name };
    /// <summary>
    /// Names run from 0, so Arts("rank", 20) gives "rank0" through "rank19".
    /// </summary>
    static Sprite[] Arts(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();
    static T[] Many<T>(string name, Transform parent, int count, bool active = true) where T : Component =>
        Enumerable.Range(0, count).Select(i => Make<T>(name + i, parent, active)).ToArray();

    static Text Label(string name, Transform parent, string text)
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Fills the reference fields a scene leaves unset: an engine type gets a new child object named after the
    /// field (a GameObject one starts hidden, as panels and popups do), a game class the scene's object of it.
    /// </summary>
    static void Fill()
    {
        // A plain index is used instead of foreach because Obj appends to built while the loop
        // runs. The children added here are then visited too, and their own empty fields get
        // filled.
        for (int n = 0; n < built.Count; n++)
        {
            GameObject g = built[n];
            foreach (Component c in g.GetComponents<Component>())
            {
                // Only the game's own components are filled; engine components are left alone.
                if (c.GetType().Assembly != typeof(Home).Assembly) continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only serialized fields count, meaning public ones or those marked
                    // SerializeField, and only while still null. So anything a builder set by hand
                    // is kept.
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
                    Type t = f.FieldType;
                    // A game-class field gets the first component of that type in build order, or
                    // stays null if none exists. This is why Managers runs first in Home.
                    if (t.Assembly == typeof(Home).Assembly && typeof(Component).IsAssignableFrom(t))
                        f.SetValue(c, built.Select(b => b.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType)).FirstOrDefault(x => x != null));
                    else if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, g.transform, false));
                    else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Obj(f.Name, g.transform).AddComponent(t));
                    else if (t == typeof(Sprite)) f.SetValue(c, Art(f.Name));
                }
            }
        }
        // Clearing here gives the next scene an empty list.
        built.Clear();
    }

    /// <summary>
    /// The order matters. Booster reads item[1] for ShieldBig, and each count and price array has
    /// one entry for each of five levels, indexed 0 to 4.
    /// </summary>
    static ItemUpgrade[] UpgradeItems() => new[]
    {
        new ItemUpgrade { name = "Bullet", unit = "shots", type = "Shots", count = new float[] { 3, 4, 5, 6, 8 }, price = new[] { 100, 250, 500, 1000, 0 } },
        new ItemUpgrade { name = "ShieldBig", unit = "s", type = "Time", count = new float[] { 3, 4, 5, 6, 7 }, price = new[] { 100, 250, 500, 1000, 0 } },
        new ItemUpgrade { name = "Accelerated", unit = "s", type = "Time", count = new float[] { 3, 4, 5, 6, 7 }, price = new[] { 100, 250, 500, 1000, 0 } },
        new ItemUpgrade { name = "BigCoin", unit = "coins", type = "Value", count = new float[] { 10, 15, 20, 25, 30 }, price = new[] { 100, 250, 500, 1000, 0 } },
        new ItemUpgrade { name = "Magnet", unit = "s", type = "Time", count = new float[] { 3, 4.5f, 6, 7.5f, 9 }, price = new[] { 100, 250, 500, 1000, 0 } },
    };

    static Upgrade UpgradePanel(Transform parent, bool active)
    {
        Upgrade up = Make<Upgrade>("Upgrade", parent, active);
        up.anim = up.gameObject.AddComponent<Animator>();
        // The ExitUpgrade clip is registered with the panel's own object as the one it hides.
        up.anim.SetClip("ExitUpgrade", 0.5f, hide: up.gameObject);
        up.scrollSnapRect = Make<ScrollSnapRect>("Pages", up.transform);
        for (int i = 0; i < 5; i++) Obj("Page" + i, up.scrollSnapRect.transform);
        // Four hidden Level objects sit alongside the five pages, which lie under Pages.
        up.level = Enumerable.Range(0, 4).Select(i => Obj("Level" + i, up.transform, false)).ToArray();
        up.item = UpgradeItems();
        return up;
    }

    // The managers, kept across scenes, with the rank and clan rows.
    static void Managers()
    {
        // All the managers share this one object, so Fill's lookups by game class find them before
        // anything Home builds.
        MngHome m = Make<MngHome>("MngHome");
        Transform t = m.transform;
        m.ads = t.gameObject.AddComponent<Ads>();
        m.login = t.gameObject.AddComponent<LoginController>();
        m.login.fb = t.gameObject.AddComponent<FacebookLogin>();
        m.login.twitter = t.gameObject.AddComponent<TwitterLogin>();
        m.clan = t.gameObject.AddComponent<ClanController>();
        m.rank = t.gameObject.AddComponent<RankController>();
        m.chat = t.gameObject.AddComponent<ChatController>();
        m.sound = t.gameObject.AddComponent<SoundHome>();
        m.sound.musics = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "music" + i }).ToArray();
        m.sound.sounds = Enumerable.Range(0, 10).Select(i => new AudioClip { name = "sound" + i }).ToArray();
        m.purchaser = t.gameObject.AddComponent<Purchaser>();
        m.webView = t.gameObject.AddComponent<WebView>();
        t.gameObject.AddComponent<Loading>();
        RateReward reward = t.gameObject.AddComponent<RateReward>();
        // RateReward starts disabled and is passed only as the callBack of RateBoxPrefabScript.
        reward.enabled = false;
        t.gameObject.AddComponent<RateBoxPrefabScript>().callBack = reward;
        m.rank.rankPlayer = Arts("rank", 20);
        // There are 100 hidden rows each for rank and clan, kept under their own holders.
        // ClanShown stays a separate visible row.
        m.rank.list = Many<ElementRank>("RankRow", Obj("RankRows", t).transform, 100, false);
        m.clan.list = Many<ElementClan>("ClanRow", Obj("ClanRows", t).transform, 100, false);
        m.clan.temp = Make<ElementClan>("ClanShown", t);
    }

    static void Home()
    {
        Managers();
        Home h = Make<Home>("Home");
        Transform t = h.transform;
        // uiHome points to Home's own transform.
        h.uiHome = t;
        h.symbolCreateClan = Many<RawImage>("Symbol", t, 4);
        for (int i = 0; i < 4; i++)
        {
            // Each texture holds one distinct byte. The first symbol starts fully opaque and the
            // other three start at half alpha.
            h.symbolCreateClan[i].texture = new Texture2D(1, 1) { name = "symbol" + i, bytes = new byte[] { (byte)i } };
            h.symbolCreateClan[i].color = new Color(1, 1, 1, i == 0 ? 1 : 0.5f);
        }
        h.modeButton = Many<Image>("ModeButton", t, 4);
        h.spModeOn = Arts("modeOn", 4);
        h.spModeOff = Arts("modeOff", 4);
        h.spSkill = Arts("tabSkill", 2);
        h.spUpgrade = Arts("tabUpgrade", 2);
        h.typeRankProfile = new[] { "Bronze", "Silver", "Gold", "Diamond" };
        // Step 0 is an empty string, so steps "I" through "V" sit at indices 1 to 5.
        h.stepRankProfile = new[] { string.Empty, "I", "II", "III", "IV", "V" };
        h.rankValue = new[] { 100, 200, 400, 800 };
        h.achivementProfile = Many<Text>("Achivement", t, 4);
        h.bgColor = Arts("background", 5);
        h.bgImage = Many<Image>("Background", t, 2);
        h.dropdown = Make<Dropdown>("BackgroundDropdown", t);
        // Six options, with option 0 named "Random" and the rest "Background 1" to "Background 5".
        h.dropdown.options = Enumerable.Range(0, 6).Select(i => new Dropdown.OptionData { text = i == 0 ? "Random" : "Background " + i, image = Art("option" + i) }).ToList();
        h.dropdown.gameObject.AddComponent<ChangeSortinglayerDropDown>();
        Make<Canvas>("DropdownList", h.dropdown.transform);
        h.countMessageChat = Label("Count", Obj("UnreadBadge", t, false).transform, "0");
        h.notificationJoins = new NotificationJoin[0];
        // A hidden template for notifications; the notification list starts empty.
        h.notificationJoinPrefab = Make<NotificationJoin>("NotificationJoin", t, false);

        h.scrollLevel = Make<ScrollSnapRect>("LevelPages", t);
        for (int p = 0; p < 5; p++)
        {
            Transform page = Obj("LevelPage" + p, h.scrollLevel.transform).transform;
            // Five pages of eight make levels 1 to 40. Page 2, slot 3 becomes level 2 * 8 + 3 =
            // 19.
            for (int i = 1; i <= 8; i++) Make<ElementLevel>("Level" + (p * 8 + i), page).index = p * 8 + i;
        }

        // Both chat elements start hidden, and each one's rect is its own transform.
        foreach (ElementChat e in new[] { h.elementChat1 = Make<ElementChat>("ElementChat1", t, false), h.elementChat2 = Make<ElementChat>("ElementChat2", t, false) })
            e.rect = (RectTransform)e.transform;

        // The shop: the wheel of characters, their skills, and the owned characters to choose from.
        Shop shop = h.shop = Make<Shop>("Shop", t, false);
        h.skillObj = Obj("SkillPanel", shop.transform);
        // Character i costs i * 500, so the first is free. Skill i costs 1000 + i * 500, so skill
        // 14 costs 8000.
        shop.priceCharacter = Enumerable.Range(0, 15).Select(i => i * 500).ToArray();
        shop.priceSkill = Enumerable.Range(0, 15).Select(i => 1000 + i * 500).ToArray();
        shop.nameCharacter = Enumerable.Range(0, 15).Select(i => "Hero " + (i + 1)).ToArray();
        shop.spInfo = Arts("info", 15);
        Spin spin = shop.spin = Make<Spin>("Wheel", h.skillObj.transform);
        spin.spCharacter = Arts("character", 15);
        spin.spSkill = Arts("skill", 15);
        spin.character = new Image[15];
        for (int i = 0; i < 15; i++)
        {
            // The fifteen wheel items sit 24 degrees apart on a circle of radius 3. Item 0 is at
            // the top, (0, 3), item 1 at 66 degrees, and so on clockwise.
            float a = (90 - i * 24) * Mathf.Deg2Rad;
            Image img = spin.character[i] = Make<Image>("WheelItem" + i, spin.transform);
            img.transform.localPosition = new Vector3(3 * (float)Math.Cos(a), 3 * (float)Math.Sin(a), 0);
            img.sprite = spin.spCharacter[i];
            ItemSpin item = img.gameObject.AddComponent<ItemSpin>();
            item.spin = spin;
            item.index = i;
        }
        SelectCharacter select = shop.selectCharacter = Make<SelectCharacter>("SelectCharacter", h.skillObj.transform);
        select.scroll = Make<ScrollSnapRect>("Owned", select.transform);
        // There are thirty owned slots: 0 to 14 are characters and 15 to 29 are skills of the same
        // index, so slot 17 is skill 2. Only slot 0 starts visible.
        select.character = new CharacterUI[30];
        for (int i = 0; i < 30; i++)
        {
            select.character[i] = Make<CharacterUI>("Owned" + i, select.scroll.transform, i == 0);
            select.character[i].index = i % 15;
            select.character[i].isSkill = i >= 15;
        }
        Upgrade upgrade = UpgradePanel(shop.transform, false);
        // The shop and the upgrade panel share one coin Text.
        upgrade.coin = shop.coin = Make<Text>("Coin", shop.transform);
        h.upgradeObj = upgrade.gameObject;

        // The clips that open and close the shop and switch its tabs.
        h.anim = t.gameObject.AddComponent<Animator>();
        // The three opening clips show the shop and the two exit clips hide it. Skill and Upgrade
        // swap which of the two panels is visible.
        foreach (string open in new[] { "ShopLevel", "ShopEndLess", "ShopChat" }) h.anim.SetClip(open, 0.5f, show: shop.gameObject);
        foreach (string close in new[] { "ExitShop", "ExitShopByUpgrade" }) h.anim.SetClip(close, 0.5f, hide: shop.gameObject);
        h.anim.SetClip("Skill", 0.5f, show: h.skillObj, hide: h.upgradeObj);
        h.anim.SetClip("Upgrade", 0.5f, show: h.upgradeObj, hide: h.skillObj);
        // ExitRank is given next "Clan" when "Clan", and ExitClan the reverse.
        h.anim.SetClip("ExitRank", 0.5f, next: "Clan", when: "Clan");
        h.anim.SetClip("ExitClan", 0.5f, next: "Rank", when: "Rank");
        Fill();
    }

    static GameObject Sprite(string name, Transform parent, bool active, string tag = null, int layer = 0)
    {
        GameObject g = Obj(name, parent, active, tag);
        g.AddComponent<SpriteRenderer>().sprite = Art(name);
        g.layer = layer;
        return g;
    }

    static GameObject Pickup(string name, string tag, float radius = 0.3f)
    {
        GameObject g = Sprite(name, null, false, tag);
        g.AddComponent<CircleCollider2D>().radius = radius;
        return g;
    }

    // A barrier of parts: each part a sprite with a box tagged "Barrier"; the root's renderer is what the camera sees.
    static T Barrier<T>(int kind, int parts, out GameObject[] part) where T : Component
    {
        // The root is tagged "Barrier" on layer 9. A kind with no parts gets its box collider on
        // the root itself.
        GameObject root = Sprite("Barrier" + kind, null, false, "Barrier", 9);
        if (parts == 0) root.AddComponent<BoxCollider2D>();
        part = Enumerable.Range(0, parts).Select(i =>
        {
            GameObject p = Sprite("Part" + i, root.transform, true, "Barrier", 9);
            // Parts are centred and spaced 1.2 apart: two parts sit at x = -0.6 and 0.6, and a
            // single part sits at 0.
            p.transform.localPosition = new Vector3(parts == 1 ? 0 : (i - (parts - 1) / 2f) * 1.2f, 0, 0);
            p.transform.localScale = new Vector3(1f, 0.3f, 1);
            p.AddComponent<BoxCollider2D>();
            return p;
        }).ToArray();
        // BarrierColor gets the renderers of the root and of every part.
        root.AddComponent<BarrierColor>().spr = root.GetComponentsInChildrenAll<SpriteRenderer>();
        // When T is BarrierColor, the one already added is returned rather than adding a second.
        return typeof(T) == typeof(BarrierColor) ? (T)(Component)root.GetComponent<BarrierColor>() : root.AddComponent<T>();
    }

    static T[] GetComponentsInChildrenAll<T>(this GameObject g) =>
        g.GetComponents<T>().Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => g.transform.GetChild(i).gameObject.GetComponentsInChildrenAll<T>())).ToArray();

    // The barrier kinds the level files name, 0 to 9: a block, then Enemy1..Enemy9.
    static BarrierColor[] Barriers()
    {
        GameObject[] p;
        // The list index is the kind number. The part arrays are wired only where a kind's script
        // uses them.
        var kinds = new List<Component> { Barrier<BarrierColor>(0, 0, out p) };
        Enemy1 e1 = Barrier<Enemy1>(1, 0, out p);
        e1.isOutCamera = e1.gameObject.AddComponent<IsOutCamera>();
        kinds.Add(e1);
        kinds.Add(Barrier<Enemy2>(2, 0, out p));
        Enemy3 e3 = Barrier<Enemy3>(3, 2, out p);
        e3.isOutCamera = e3.gameObject.AddComponent<IsOutCamera>();
        (e3.enableActice = e3.gameObject.AddComponent<OnEnableActice>()).barrier = p;
        kinds.Add(e3);
        kinds.Add(Barrier<Enemy4>(4, 1, out p));
        Enemy5 e5 = Barrier<Enemy5>(5, 0, out p);
        e5.spr = e5.GetComponent<SpriteRenderer>();
        kinds.Add(e5);
        Enemy6 e6 = Barrier<Enemy6>(6, 2, out p);
        e6.isOutCamera = e6.gameObject.AddComponent<IsOutCamera>();
        Sprite("Face", e6.transform, true).AddComponent<ItemSpin1>();
        kinds.Add(e6);
        Enemy7 e7 = Barrier<Enemy7>(7, 2, out p);
        (e7.enableActice = e7.gameObject.AddComponent<OnEnableActice>()).barrier = e7.obj = p;
        kinds.Add(e7);
        Enemy8 e8 = Barrier<Enemy8>(8, 2, out p);
        (e8.enableActice = e8.gameObject.AddComponent<OnEnableActice>()).barrier = e8.obj = p;
        kinds.Add(e8);
        Enemy9 e9 = Barrier<Enemy9>(9, 2, out p);
        e9.isOutCamera = e9.gameObject.AddComponent<IsOutCamera>();
        (e9.enableActice = e9.gameObject.AddComponent<OnEnableActice>()).barrier = p;
        kinds.Add(e9);
        // Every kind carries a BarrierColor, so this Select never yields null.
        return kinds.Select(k => k.GetComponent<BarrierColor>()).ToArray();
    }

    static void Gameplay()
    {
        // Layer 9 holds barriers, 8 the character and 10 the shots, so shots never hit the
        // character.
        Physics2D.IgnoreLayerCollision(11, 9);
        Physics2D.IgnoreLayerCollision(10, 8);
        Physics2D.IgnoreLayerCollision(10, 11);
        MngPlay play = Make<MngPlay>("MngPlay");
        GameObject managers = play.gameObject;
        play.logic = managers.AddComponent<MngLogic>();
        play.level = managers.AddComponent<MngLevel>();
        play.pool = managers.AddComponent<MngPool>();
        play.effect = managers.AddComponent<MngEffect>();
        play.effect.listEffectCollisionBarier = new GameObject[0];
        play.effect.effectCollisionBarier = Sprite("EffectCollision", null, false);
        play.effect.effectCollisionBarier.AddComponent<IsOutCamera>();
        // These match Home's rankValue. The three rankLevel arrays are parallel: entry i of each
        // describes the same rank.
        play.logic.rankValue = new[] { 100, 200, 400, 800 };
        play.logic.xpCross = new[] { 20, 30, 40, 50, 60, 70, 80, 90 };
        play.logic.rankLevelValue = new[] { 0.4f, 0.7f, 0.9f, 1f };
        play.logic.rankLevelString = new[] { "Good", "Great", "Excellent", "Perfect" };
        play.logic.rankLevelBool = new[] { false, false, true, true };
        // Of 20 levels and 18 parts, only entry 0 is marked true.
        play.level.isTiltLevelData = Enumerable.Range(0, 20).Select(i => i == 0).ToArray();
        play.level.isTiltPartData = Enumerable.Range(0, 18).Select(i => i == 0).ToArray();
        // A hidden, unparented upgrade panel, which Fill can hand to any game field of type
        // Upgrade left empty in this scene.
        UpgradePanel(null, false);

        // The camera, which Follow moves, carries the character, the walls, the spawn line and the magnet.
        GameObject cam = Obj("Main Camera", null, true, "MainCamera");
        cam.AddComponent<Camera>();
        // The camera sits at z = -10, so children placed at local z = 10 end up at world z = 0.
        cam.transform.position = new Vector3(0, 0, -10);
        Follow follow = play.follow = cam.AddComponent<Follow>();
        follow.speed = 8;
        follow.borderL = Obj("BorderLeft", cam.transform).transform;
        follow.borderR = Obj("BorderRight", cam.transform).transform;
        // The borders sit at x = ±2.5 relative to the camera, just inside the walls at ±2.65.
        follow.borderL.localPosition = new Vector3(-2.5f, 0, 10);
        follow.borderR.localPosition = new Vector3(2.5f, 0, 10);
        follow.limitBottom = Obj("LimitBottom", cam.transform).transform;
        play.level.posCheckZen = Obj("SpawnLine", cam.transform).transform;
        play.level.victoryPos = Sprite("Finish", null, false).transform;

        GameObject body = Sprite("Character", cam.transform, true, "Player", 8);
        // The character rides with the camera, 2.5 below its centre, with the magnet at the same
        // spot.
        body.transform.localPosition = new Vector3(0, -2.5f, 10);
        body.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        body.AddComponent<CircleCollider2D>().radius = 0.5f;
        Character ch = body.AddComponent<Character>();
        ch.rb = body.AddComponent<Rigidbody2D>();
        ch.spr = body.GetComponent<SpriteRenderer>();
        body.AddComponent<CheckVictory>();
        follow.target = body.transform;
        ch.spNormal = Arts("character", 15);
        ch.sprSkill = Arts("skill", 15);
        ch.effectDie = Make<ParticleSystem>("EffectDie", null, false);
        ch.dirShoot = Enumerable.Range(0, 12).Select(i => Obj("DirShoot" + i, body.transform).transform).ToArray();
        // Direction 0 stays at the body's centre. Directions 1 to 11 lie on a unit circle from 30
        // degrees in steps of 12, so 6 points straight up at 90 degrees and 11 at 150.
        for (int i = 1; i < 12; i++)
        {
            float a = (30 + (i - 1) * 12) * Mathf.Deg2Rad;
            ch.dirShoot[i].localPosition = new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0);
        }
        ch.effectSum = Obj("EffectSum").transform;
        ch.shieldEffect = Make<Animation>("ShieldEffect", ch.effectSum, false);
        ch.magnetEffect = Obj("MagnetEffect", ch.effectSum, false);
        Magnet magnet = ch.magnet = Make<Magnet>("Magnet", cam.transform);
        magnet.transform.localPosition = new Vector3(0, -2.5f, 10);
        // The magnet's collider starts disabled.
        magnet.gameObject.AddComponent<Rigidbody2D>();
        (magnet.collider = magnet.gameObject.AddComponent<CircleCollider2D>()).enabled = false;
        magnet.shield = Pickup("ShieldObj", "Shield").transform;

        // The pool's templates.
        MngPool pool = play.pool;
        // The coin template is tagged "Color" and has a smaller radius than the other pickups.
        pool.coin = Pickup("Coin", "Color", 0.25f);
        pool.item = new[]
        {
            Pickup("Shield", "Shield"), Pickup("Accelerated", "Accelerated"), Pickup("BigCoin", "BigCoin"),
            Pickup("Bullet", "Bullet"), Pickup("Magnet", "Magnet"), Pickup("ShieldBig", "ShieldBig"),
        };
        // Only the first two items, Shield and Accelerated, also get a BarrierColor over their
        // renderers.
        foreach (GameObject colour in pool.item.Take(2)) colour.AddComponent<BarrierColor>().spr = colour.GetComponents<SpriteRenderer>();
        GameObject shot = Pickup("Shot", "Shot", 0.15f);
        // Layer 10, so the collision settings above apply to shots.
        shot.layer = 10;
        shot.AddComponent<Rigidbody2D>();
        pool.bulletPrefab = shot.AddComponent<Bullet>();
        pool.destination = Make<DestinationObj>("Destination", null, false);
        pool.destination.text = pool.destination.gameObject.AddComponent<TextMesh>();
        GameObject marker = Obj("Marker", pool.destination.transform, true, "Destination");
        // The finish marker's collider is a wide, thin box, 6 by 0.2.
        marker.AddComponent<BoxCollider2D>().size = new Vector2(6, 0.2f);
        marker.AddComponent<PlayAnimDestination>().anim = marker.AddComponent<Animation>();
        // The marker's Animation starts disabled.
        marker.GetComponent<Animation>().enabled = false;
        SortingLayer order = pool.coin.AddComponent<SortingLayer>();
        order.sortingLayerName = "Item";
        pool.coinEffect = Make<ParticleSystem>("CoinEffect", null, false);
        pool.bigCoinEffect = Make<ParticleSystem>("BigCoinEffect", null, false);
        pool.enemyDieEffect = Make<ParticleSystem>("EnemyDieEffect", null, false);
        pool.barrier = Barriers();

        // The screen, with the clips whose ends call back into MngUI.
        MngUI ui = play.ui = Make<MngUI>("UI");
        ui.animUI = ui.gameObject.AddComponent<Animator>();
        ui.animUI.SetClip("GameOver", 1f, "EndAnimGameOver");
        ui.animUI.SetClip("Victory", 1f, "EndAnimGameVictory");
        ui.animScore = Make<Animator>("AnimScore", ui.transform);
        // The Score clip is given "New State" as its state to return to.
        ui.animScore.SetClip("Score", 0.5f, null, "New State");
        ui.animRank = Make<Animator>("AnimRank", ui.transform, false);
        ui.animMoreCoin = Make<Animator>("MoreCoin", ui.transform, false);
        ui.animMoreCoin.SetClip("ExitMoreCoin", 0.5f, hide: ui.animMoreCoin.gameObject);
        ui.colorBackGround = new[] { new Color(0.1f, 0.1f, 0.2f), new Color(0.2f, 0.1f, 0.1f), new Color(0.1f, 0.2f, 0.1f), new Color(0.15f, 0.15f, 0.15f) };
        ui.colorItem = new[] { new Color(0.3f, 0.8f, 1f), new Color(1f, 0.5f, 0.3f), new Color(0.4f, 1f, 0.4f), new Color(1f, 1f, 0.4f) };
        ui.gradient = ui.colorItem.Select(c => new Gradient()).ToArray();
        ui.lightRay2D = Many<LightRays2D>("LightRays", ui.transform, 2);
        ui.tail = Many<TrailRenderer>("Tail", body.transform, 2);
        ui.spBooster = Arts("booster", 5);
        Transform boosterPanel = Obj("BoosterPanel", ui.transform).transform, boosterButtons = Obj("BoosterButtons", ui.transform).transform;
        // Ready also hides the booster panel, so the boosters can no longer be bought once play
        // starts.
        ui.animUI.SetClip("Ready", 1.5f, "Begin", "Play", hide: boosterPanel.gameObject);
        ui.boosters = Many<Booster>("Booster", boosterPanel, 3);
        // Each booster's use button is hidden in a separate holder and named after it, for example
        // "UseBooster0". Buy shows it.
        foreach (Booster b in ui.boosters) b.button = Make<Image>("Use" + b.name, boosterButtons, false);
        ui.rewardObjVictory = Enumerable.Range(0, 3).Select(i => Obj("RewardVictory" + i, ui.transform, false)).ToArray();
        ui.rewardObjGameOver = Enumerable.Range(0, 3).Select(i => Obj("RewardGameOver" + i, ui.transform, false)).ToArray();
        // The two wall sprites climb with the camera: one off screen moves up to the spawn line.
        ui.vertical1 = Sprite("WallLeft", null, true).GetComponent<SpriteRenderer>();
        ui.vertical2 = Sprite("WallRight", null, true).GetComponent<SpriteRenderer>();
        foreach (SpriteRenderer wall in new[] { ui.vertical1, ui.vertical2 })
        {
            // The walls are thin and 30 units tall, and each checks itself against the spawn line.
            wall.transform.localScale = new Vector3(0.3f, 30, 1);
            wall.gameObject.AddComponent<CheckActice>().posZen = play.level.posCheckZen;
        }
        // The walls stand at x = ±2.65 in the world, not under the camera.
        ui.vertical1.transform.position = new Vector3(-2.65f, 0, 0);
        ui.vertical2.transform.position = new Vector3(2.65f, 0, 0);
        ui.bgColor = Arts("background", 5);
        ui.bgImage = Many<Image>("Background", ui.transform, 2);
        Fill();
    }
}
