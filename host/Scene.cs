// The game's scene, as Unity's scene file would hold it; the engine's scene fill puts placeholders in every field left null.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Names = GranRunCharacters.CharacterNames;

public static class Scene
{
    /// <summary>
    /// Passes Build to the engine, which uses it to fill the scene; Program calls this before the
    /// first command.
    /// </summary>
    public static void Load() => Engine.LoadScene(Build);

    static T Add<T>(string name = null, GameObject parent = null) where T : Component
    {
        // An unnamed object takes the component's type name, e.g. Add<InputManager>() gives one
        // named InputManager; names matter because Commands.Find and Show match objects by name.
        var go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    // What the code hides or shows as a group holds its contents: the owner's field `group` is an object under the owner's, each of `contents` an object inside it.
    static void Group(object owner, string group, string contents, GameObject under = null, string prefix = "")
    {
        // The cast only runs when `under` is null, so an owner that is not a Component, such as a
        // MissionTabObject, must pass `under`.
        var parent = Place(owner, group, under ?? ((Component)owner).gameObject, prefix);
        // Contents are split on single spaces, and each one becomes a sibling under the group with
        // the same prefix.
        foreach (var field in contents.Split(' ')) Place(owner, field, parent, prefix);
    }

    static GameObject Place(object owner, string field, GameObject under, string prefix = "")
    {
        // GetField sees public fields only; a name that is missing or not public leaves f null and
        // the assignment below throws.
        var f = owner.GetType().GetField(field);
        // The name is the prefix plus the field name, e.g. "MissionTabs[0].Description", which is
        // the name Commands.Show prints for mission tab labels.
        var go = new GameObject(prefix + field);
        go.transform.parent = under.transform;
        // A GameObject field gets the new object, a Transform field its transform, and any other
        // field a new component of the field's own type.
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : go.AddComponent(f.FieldType));
        return go;
    }

    // flags: c shows the coins, s the shadow background, m the mission tabs
    static T Menu<T>(string flags, string name = null) where T : IMenu
    {
        var m = Add<T>(name);
        m.Panel = Add<UIPanel>("Panel", m.gameObject).gameObject;
        // Flags are tested by letter, so order does not matter and an empty string clears all
        // three.
        m.RequiresCoinsShown = flags.Contains('c');
        m.RequiresShadowBackground = flags.Contains('s');
        m.RequiresMissionPanel = flags.Contains('m');
        return m;
    }

    static void Days(IMenu m, int days)
    {
        // The per-day arrays get `days` null slots, and the two label arrays two slots each.
        foreach (var f in "DayStamps DayLabels NumberSparkles".Split(' ')) m.GetType().GetField(f).SetValue(m, new GameObject[days]);
        foreach (var f in "LabelTags DaysRemainingTextPieces".Split(' ')) m.GetType().GetField(f).SetValue(m, new GameObject[2]);
    }

    static MenuDayPromo Promo(string name, MenuDayPromo.CharacterPromo promo)
    {
        // Named after the promo, e.g. "FootballMenu".
        var m = Menu<MenuDayPromo>("s", name + "Menu");
        m.characterPromo = promo;
        // The promo data lives on the menu's own object; Build shares this component with the main
        // and costume menus.
        m.dayPromoData = m.gameObject.AddComponent<DayPromoData>();
        m.dayPromoData.promoName = name;
        Days(m, 7);
        return m;
    }

    static csGranRun.GranRunThemePack Pack() => new csGranRun.GranRunThemePack { SceneryObjects = new GameObject[3] };

    static void Build()
    {
        // the menu manager first, so that its Update (Escape, P) runs before MenuPlay's (P)
        var manager = Add<NMenuManager>("MenuManager");
        manager.MissionTabs = new NMenuManager.MissionTabObject[3];
        Group(manager, "CurrentCoinsObject", "CurrentCoinsLabel CurrentCoinsIcon");
        Group(manager, "CoinsGemsPanel2", "CurrentCoinsLabel2 CurrentGemsLabel2 CoinPlusIcon CurrentGemsIcon");
        // Parent for all three tabs; each tab's ParentObject goes under it with the prefix
        // "MissionTabs[i].".
        var missions = Place(manager, "MissionProgressPanel", manager.gameObject);
        for (int i = 0; i < 3; i++)
            Group(manager.MissionTabs[i] = new NMenuManager.MissionTabObject(), "ParentObject",
                "MissionIcon CoinIcon ProgressBar Description FinishMission MoneyAmount Progress FinishMissionButton", missions, "MissionTabs[" + i + "].");
        Add<InputManager>();
        Add<DailyTaskManager>();
        Add<AudioManager>();
        Add<MysterySpreadsheet>();
        Add<WhatsNewServerData>().URLData = "file://" + Path.Combine(AppContext.BaseDirectory, "WhatsNew.json");

        var camera = Add<Camera>("Main Camera");
        // Unity's Camera.main finds the camera by this tag.
        camera.tag = "MainCamera";
        camera.gameObject.AddComponent<csSmoothFollow>();
        var music = camera.gameObject.AddComponent<AudioSource>();

        // Commands.Cell finds this csGranRun to ask which way corners turn.
        var run = Add<csGranRun>("GranRun");
        run.NewYorkPack = Pack();
        run.RomePack = Pack();
        run.HollywoodPack = Pack();
        run.IndiaPack = Pack();
        Add<GamePlayer>().PlayerMeshPrefabNames = Enum.GetNames(typeof(Names));
        Add<GameCoinManager>();
        Add<ChavManager>().ChavPrefabs = new GameObject[3];

        var main = Menu<MenuMain>("c");
        Group(main, "IndiaButtonParentObject", "India7DaysButtonHandler IndiaDaysRemainingLabel");
        // The m flag lets Commands.Show also list the MissionTabs labels that belong to no menu
        // while this menu is on top.
        Menu<MenuMissions>("cm");
        Group(Menu<MenuPlay>(""), "ResurrectionPanelSprite", "ResurrectionPanelBack ResurrectionLabel");
        var death = Menu<MenuDeath>("c", "DeathMenu");
        death.costumeObjects = new GameObject[4];
        Group(death, "StoreItemsAvailableParent", "StoreItemsAvailableLabel");
        Menu<MenuPause>("s");
        Menu<MenuResurrection>("s");
        Menu<MenuStore>("c");
        Menu<MenuMoreCoins>("c");
        Menu<MenuOptions>("s");
        Group(Menu<MenuDailyTask>("c"), "ReturnTomorrowParentObject", "ReturnTomorrowRewardSprite ReturnTomorrowAmountLabel ReturnTomorrowIconSprite");
        Menu<MenuAchievements>("");
        Menu<MenuCollectables>("s");
        var promotion = Menu<MenuPromotion>("cs");
        promotion.isSpecialEnabled = true;
        promotion.costumeID = (int)Names.CaptainCuddles;
        // The mystery prize's openPopup sits inside the main menu's mysteryMachine object, which
        // Place returns.
        Place(Menu<MenuMysteryPrize>("s"), "openPopup", Place(main, "mysteryMachine", main.gameObject));
        Menu<MenuOfferWall>("c").musicSource = music;
        Menu<MenuWhatsNew>("s");
        Menu<MenuWebPopup>("s");
        Menu<MenuWebBranding>("");
        Menu<MenuDynamicAd>("s");
        Menu<MenuFreeGemsInfoPanel>("s");
        Menu<BarbarianInfoPanel>("s");
        Menu<EasterBunnyInfoPanel>("s");
        Menu<MenuComingSoon>("s");
        Menu<MenuGetJar>("s");
        Menu<MenuEasterBunny>("s").DayStamps = new GameObject[7];
        Days(Menu<MenuXmas12Days>("s"), 12);
        Days(Menu<MenuCupid>("s"), 7);
        var box = Menu<MenuMysteryBox>("cs");
        box.rewardObject = new GameObject[8];
        box.characterTokenObjects = new GameObject[4];
        box.mysteryAudio = box.gameObject.AddComponent<AudioSource>();

        var football = Promo("Football", MenuDayPromo.CharacterPromo.Footballer);
        var india = Promo("India", MenuDayPromo.CharacterPromo.India);
        main.indiaDaysData = india.dayPromoData;

        var costume = Menu<MenuCostume>("c");
        Group(costume, "MoneyParent", "CoinLabel");
        // The manager and the costume menu hold the same two promo menus built above.
        manager.m_FootballMenu = costume.footballMenu = football;
        manager.m_IndiaMenu = costume.indiaMenu = india;
        costume.dayPromoData = football.dayPromoData;
        costume.dayPromoIndiaData = india.dayPromoData;
        costume.SelectionDots.Add(null);
        costume.Characters = new GranRunCharacters();
        // Fills the GranRunCharacters field named after each CharacterNames member; a member with
        // no matching public field makes GetField return null and SetValue throw. The regex puts a
        // space before each inner capital, so CaptainCuddles shows as "Captain Cuddles".
        foreach (Names n in Enum.GetValues(typeof(Names)))
            typeof(GranRunCharacters).GetField(n.ToString()).SetValue(costume.Characters, new GranRunCharacters.CharacterData
                { characterName = n, characterPrefabName = n.ToString(), Name = Regex.Replace(n.ToString(), "\\B([A-Z])", " $1") });
    }
}
