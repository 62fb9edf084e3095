// The two scenes, built from the game's real classes as Unity builds them from the scene files: objects,
// components, inspector values, prefabs as inactive templates and the layout the code implies. Art is blank,
// named after what it shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PaperPlaneTools;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly List<GameObject> built = new List<GameObject>();

    public static void Register()
    {
        Engine.RegisterScene("Home", Home);
        Engine.RegisterScene("Gameplay", Gameplay);
    }

    // Helpers
    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        if (tag != null) g.tag = tag;
        built.Add(g);
        return g;
    }

    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    static Sprite Art(string name) => new Sprite { name = name };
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
        for (int n = 0; n < built.Count; n++)
        {
            GameObject g = built[n];
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c.GetType().Assembly != typeof(Home).Assembly && !(c is RateBoxPrefabScript)) continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
                    Type t = f.FieldType;
                    if (t.Assembly == typeof(Home).Assembly && typeof(Component).IsAssignableFrom(t))
                        f.SetValue(c, built.Select(b => b.GetComponent<Component>(t)).FirstOrDefault(x => x != null));
                    else if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, g.transform, false));
                    else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Obj(f.Name, g.transform).AddComponent(t));
                    else if (t == typeof(Sprite)) f.SetValue(c, Art(f.Name));
                    else if (t == typeof(AudioClip) || t == typeof(Gradient)) f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
        built.Clear();
    }

    static Component GetComponent<T>(this GameObject g, Type t) => g.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType);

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
        up.scrollSnapRect = Make<ScrollSnapRect>("Pages", up.transform);
        for (int i = 0; i < 5; i++) Obj("Page" + i, up.scrollSnapRect.transform);
        up.level = Enumerable.Range(0, 4).Select(i => Obj("Level" + i, up.transform, false)).ToArray();
        up.item = UpgradeItems();
        return up;
    }

    // The managers, kept across scenes, with the rank and clan rows.
    static void Managers()
    {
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
        t.gameObject.AddComponent<RateBoxPrefabScript>();
        m.rank.rankPlayer = Arts("rank", 20);
        m.rank.list = Many<ElementRank>("RankRow", Obj("RankRows", t).transform, 100, false);
        m.clan.list = Many<ElementClan>("ClanRow", Obj("ClanRows", t).transform, 100, false);
        m.clan.temp = Make<ElementClan>("ClanShown", t);
    }

    static void Home()
    {
        Managers();
        Home h = Make<Home>("Home");
        Transform t = h.transform;
        h.uiHome = t;
        h.symbolCreateClan = Many<RawImage>("Symbol", t, 4);
        for (int i = 0; i < 4; i++)
        {
            h.symbolCreateClan[i].texture = new Texture2D(1, 1) { name = "symbol" + i, bytes = new byte[] { (byte)i } };
            h.symbolCreateClan[i].color = new Color(1, 1, 1, i == 0 ? 1 : 0.5f);
        }
        h.modeButton = Many<Image>("ModeButton", t, 4);
        h.spModeOn = Arts("modeOn", 4);
        h.spModeOff = Arts("modeOff", 4);
        h.spSkill = Arts("tabSkill", 2);
        h.spUpgrade = Arts("tabUpgrade", 2);
        h.typeRankProfile = new[] { "Bronze", "Silver", "Gold", "Diamond" };
        h.stepRankProfile = new[] { string.Empty, "I", "II", "III", "IV", "V" };
        h.rankValue = new[] { 100, 200, 400, 800 };
        h.achivementProfile = Many<Text>("Achivement", t, 4);
        h.bgColor = Arts("background", 5);
        h.bgImage = Many<Image>("Background", t, 2);
        h.dropdown = Make<Dropdown>("BackgroundDropdown", t);
        h.dropdown.options = Enumerable.Range(0, 6).Select(i => new Dropdown.OptionData { text = i == 0 ? "Random" : "Background " + i, image = Art("option" + i) }).ToList();
        h.dropdown.gameObject.AddComponent<ChangeSortinglayerDropDown>();
        Make<Canvas>("DropdownList", h.dropdown.transform);
        h.countMessageChat = Label("Count", Obj("UnreadBadge", t, false).transform, "0");
        h.notificationJoins = new NotificationJoin[0];
        h.notificationJoinPrefab = Make<NotificationJoin>("NotificationJoin", t, false);

        h.scrollLevel = Make<ScrollSnapRect>("LevelPages", t);
        for (int p = 0; p < 5; p++)
        {
            Transform page = Obj("LevelPage" + p, h.scrollLevel.transform).transform;
            for (int i = 1; i <= 8; i++) Make<ElementLevel>("Level" + (p * 8 + i), page).index = p * 8 + i;
        }

        foreach (ElementChat e in new[] { h.elementChat1 = Make<ElementChat>("ElementChat1", t, false), h.elementChat2 = Make<ElementChat>("ElementChat2", t, false) })
            e.rect = (RectTransform)e.transform;

        // The shop: the wheel of characters, their skills, and the owned characters to choose from.
        Shop shop = h.shop = Make<Shop>("Shop", t);
        shop.priceCharacter = Enumerable.Range(0, 15).Select(i => i * 500).ToArray();
        shop.priceSkill = Enumerable.Range(0, 15).Select(i => 1000 + i * 500).ToArray();
        shop.nameCharacter = Enumerable.Range(0, 15).Select(i => "Hero " + (i + 1)).ToArray();
        shop.spInfo = Arts("info", 15);
        Spin spin = shop.spin = Make<Spin>("Wheel", shop.transform);
        spin.spCharacter = Arts("character", 15);
        spin.spSkill = Arts("skill", 15);
        spin.character = new Image[15];
        for (int i = 0; i < 15; i++)
        {
            float a = (90 - i * 24) * Mathf.Deg2Rad;
            Image img = spin.character[i] = Make<Image>("WheelItem" + i, spin.transform);
            img.transform.localPosition = new Vector3(3 * (float)Math.Cos(a), 3 * (float)Math.Sin(a), 0);
            img.sprite = spin.spCharacter[i];
            ItemSpin item = img.gameObject.AddComponent<ItemSpin>();
            item.spin = spin;
            item.index = i;
        }
        SelectCharacter select = shop.selectCharacter = Make<SelectCharacter>("SelectCharacter", shop.transform);
        select.scroll = Make<ScrollSnapRect>("Owned", select.transform);
        select.character = new CharacterUI[30];
        for (int i = 0; i < 30; i++)
        {
            select.character[i] = Make<CharacterUI>("Owned" + i, select.scroll.transform, false);
            select.character[i].index = i % 15;
            select.character[i].isSkill = i >= 15;
        }
        h.upgradeObj = UpgradePanel(t, true).gameObject;
        Fill();
    }

    static void Gameplay()
    {
        Fill();
    }
}
