// The start's scene, built in code as the engine would load it: every window, display, the player,
// the map templates and GameManager (added last), with their fields wired.
using GameD;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Windows, displays and the player are roots (parent null); the host prints each shown root and,
/// under it, each shown descendant with a text, input, image, animator state or button.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Read again each time it is used, so the code rewards below reach the GameManager's save when
    /// a code is redeemed, even though GameManager is only added at the end of Build.
    /// </summary>
    static SaveData Sd => SingleMono<GameManager>.Instance.saveData;

    public static void Build()
    {
        var menu = Add<GameMenuWindow>(nameof(GameMenuWindow), null);
        var t = menu.transform;
        // Each Btn adds the window's method as the click listener, so typing the button's name in
        // the host calls that method.
        Btn("PlayGame", t, menu.PlayGame);
        Btn("ToSkin", t, menu.ToSkin);
        Btn("ToHelp", t, menu.ToHelp);
        Btn("ToCode", t, menu.ToCode);
        Btn("OpenSetting", t, menu.OpenSetting);
        MoneyUI(t);
        var best = Add<MaxScore>("MaxScore", t);
        best.scoreText = best.gameObject.AddComponent<Text>();

        var skin = Add<GameSkinWindow>(nameof(GameSkinWindow), null);
        t = skin.transform;
        // The process text and image share one object, so the host prints both on one line.
        skin.ProcessText = Label("Process", t);
        skin.ProcessImg = skin.ProcessText.gameObject.AddComponent<Image>();
        // Each scroll root gets one hidden SkinItem template as its child.
        skin.SawbladeSkinRoot = Add<ScrollRect>("Sawblades", t).transform;
        skin.LineSkinRoot = Add<ScrollRect>("Lines", t).transform;
        skin.SawbladeSkinItem = SkinItemTemplate(skin.SawbladeSkinRoot);
        skin.LineSkinItem = SkinItemTemplate(skin.LineSkinRoot);
        Btn("ToMenu", t, skin.ToMenu);
        MoneyUI(t);

        var help = Add<GameHelpWindow>(nameof(GameHelpWindow), null);
        Label("Text", help.transform, "点击屏幕切换中心锯子,割草得分,碰到石头失败");
        Btn("ToMenu", help.transform, help.ToMenu);

        var code = Add<GameCodeWindow>(nameof(GameCodeWindow), null);
        code.input = Add<InputField>("Input", code.transform);
        Btn("Use", code.transform, code.Use);
        Btn("ToMenu", code.transform, code.ToMenu);
        // Each reward is followed by a save (see Code); TOOLS adds one to every tool count,
        // whatever the array's length.
        code.codeStrs = new[]
        {
            Code("GOLD100", () => Sd.Money += 100),
            Code("TOOLS", () => { for (int i = 0; i < Sd.ToolItemPackage.Length; i++) Sd.ToolItemPackage[i]++; }),
        };

        // Starts hidden, like the mark window below, until something shows it.
        var setting = Add<GameSettingWindow>(nameof(GameSettingWindow), null, false);
        Btn("TapCloseSetting", setting.transform, setting.TapCloseSetting);
        Btn("OpenHelp", setting.transform, setting.OpenHelp);

        var play = Add<GamePlayingWindow>(nameof(GamePlayingWindow), null);
        t = play.transform;
        // Both listeners run on one click: the window's OnTouch, then the player's swap of centre.
        Btn("Touch", t, play.OnTouch, () => SingleMono<Player>.Instance.Touch());
        // The fever root starts hidden, and each of its three points holds a hidden star label.
        play.feverPowerRoot = Add<Transform>("Fever", t, false).gameObject;
        play.feverPowerPoints = Enumerable.Range(1, 3).Select(i =>
        {
            var point = Add<Transform>("Point" + i, play.feverPowerRoot.transform).gameObject;
            Label("Lit", point.transform, "★").gameObject.SetActive(false);
            return point;
        }).ToArray();
        play.clearInfo = Add<Animator>("ClearInfo", t);
        play.Tap = Label("Tap", t, "点击!").gameObject;
        play.newPlayerHelpLockDir = new Vector3(0, 1);
        // Built in the order fever, clear, destroy, double, money, the order
        // SaveData.ToolItemPackage counts them in; each button has a Text child.
        play.ToolItemButtons = new[] { "ToolFever", "ToolClear", "ToolDestroy", "ToolDouble", "ToolMoney" }.Select(n =>
        {
            var button = Add<Button>(n, t);
            Label("Text", button.transform);
            return button;
        }).ToArray();
        // These bars have no sprite, so the host prints them as fills; MapManager.Cut doubles
        // points or coins while the matching fill is above 0.
        play.ToolDoubleTimeBar = Add<Image>("DoubleBar", t);
        play.ToolMoneyTimeBar = Add<Image>("MoneyBar", t);
        Btn("ToMenu", t, play.ToMenu);
        MoneyUI(t);

        var relive = Add<GameReliveWindow>(nameof(GameReliveWindow), null);
        relive.countDownText = Label("CountDown", relive.transform);
        relive.reliveMoneyCost = 50;
        Btn("ReliveByMoney", relive.transform, relive.ReliveByMoney);
        Btn("ReliveByAds", relive.transform, relive.ReliveByAds);
        Btn("ReliveFail", relive.transform, relive.ReliveFail);

        var over = Add<GameOverWindow>(nameof(GameOverWindow), null);
        Btn("Retry", over.transform, over.Retry);
        Btn("ForceRetry", over.transform, over.ForceRetry);
        Btn("ToMenu", over.transform, over.ToMenu);

        var pass = Add<GamePassWindow>(nameof(GamePassWindow), null);
        pass.rainbow = Add<Image>("Rainbow", pass.transform);
        pass.rainbowEndShow = Label("RainbowEnd", pass.transform, "过关!").gameObject;
        Btn("ContiueGame", pass.transform, pass.ContiueGame);
        Btn("ToMenu", pass.transform, pass.ToMenu);

        var mark = Add<GameMarkWindow>(nameof(GameMarkWindow), null, false);
        mark.skinGive = "saw3a";
        mark.lineSkinGive = "line3";
        Label("Text", mark.transform, "喜欢就给个好评吧");
        Btn("Yes", mark.transform, mark.Yes);
        Btn("No", mark.transform, mark.No);

        // ShowInfo.Show looks up the child named WindowIns and writes the first Text under it,
        // here the one on the CloseNow button, so that name and text must stay.
        var toast = Add<ShowInfo>(nameof(ShowInfo), null);
        var close = toast.gameObject.AddComponent<CloseWindow>();
        var ins = Add<Transform>("WindowIns", toast.transform, false);
        Btn("CloseNow", ins, close.CloseNow).gameObject.AddComponent<Text>();

        var bar = Add<LevelProcess>(nameof(LevelProcess), null);
        bar.levelA = Label("LevelA", bar.transform);
        bar.levelB = Label("LevelB", bar.transform);
        // GameManager.InitLevelMaps asks MapLoader for as many maps as there are process items, so
        // these three animators make each level three maps long.
        bar.processItems = Enumerable.Range(1, 3).Select(i => Add<Animator>("Item" + i, bar.transform)).ToArray();

        var player = Add<Player>(nameof(Player), null);
        // GameManager.SetSkin sets the sprites on these two images; Player moves their transforms.
        player.A = Add<Image>("A", player.transform).transform;
        player.B = Add<Image>("B", player.transform).transform;
        player.line = Add<Image>("Line", player.transform);

        var loader = Add<MapLoader>(nameof(MapLoader), null);
        // The first template rings seven grass at 45 to 315 degrees; the second has grass at 90
        // and 270 and a stone at 180, between them.
        loader.templates = new[]
        {
            Map(loader.transform, new[] { 45, 90, 135, 180, 225, 270, 315 }.Select(a => ("Grass", a)).ToArray()),
            Map(loader.transform, ("Grass", 90), ("Stone", 180), ("Grass", 270)),
        };

        var camUI = Add<Camera>("CameraUI", null);
        // Its Start reaches MapLoader, LevelProcess, Player and the menu window through SingleMono
        // Instance, and all of them are built above.
        var gm = Add<GameManager>(nameof(GameManager), null);
        gm.camUI = camUI;
        gm.runMode = GameManagerBase<GameManager>.RunMode.Release;
        gm.channel = "local";
    }

    /// <summary>
    /// Creates a named object under the parent, shown or hidden, with one component of type T.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        var go = new GameObject(name, parent);
        go.SetActive(active);
        // Every object already has its own Transform, so that one is returned rather than a second
        // one being added.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        var button = Add<Button>(name, parent);
        foreach (var call in calls) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// The Money object carries its own Animator and Text; its hidden Coin child, with sprite
    /// "coin", is the money effect.
    /// </summary>
    static void MoneyUI(Transform parent)
    {
        var money = Add<Money>("Money", parent);
        money.gameObject.AddComponent<Animator>();
        money.text = money.gameObject.AddComponent<Text>();
        money.moneyEffect = Add<Image>("Coin", money.transform, false).gameObject;
        money.moneyEffect.GetComponent<Image>().sprite = new Sprite { name = "coin" };
    }

    /// <summary>
    /// A hidden template: the price label is the one object in noSure and the Sure label is the one
    /// object in Sure, and a click on the item calls its Click.
    /// </summary>
    static SkinItem SkinItemTemplate(Transform root)
    {
        var item = Add<SkinItem>("SkinItem", root, false);
        item.ani = item.gameObject.AddComponent<Animator>();
        item.contentImg = item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.Click);
        item.priceText = Label("Price", item.transform);
        item.noSure = new[] { item.priceText.gameObject };
        item.Sure = new[] { Label("Sure", item.transform, "确认购买").gameObject };
        return item;
    }

    static GameCodeWindow.SerializableCodeStr Code(string code, UnityAction reward)
    {
        var entry = new GameCodeWindow.SerializableCodeStr { code = code };
        entry.reward.AddListener(reward);
        // Added after the reward, so the save is written with the changed values.
        entry.reward.AddListener(() => Sd.Save());
        return entry;
    }

    /// <summary>A map template: each part on the circle of radius 2 at the given degree.</summary>
    static GameObject Map(Transform loader, params (string name, int degree)[] parts)
    {
        // Templates are hidden; MapLoader copies them and shows only the current copy.
        var map = Add<MapManager>("Map", loader, false).gameObject;
        foreach (var (name, degree) in parts)
        {
            // MapManager finds its parts by exact child name, so only the names "Grass" and
            // "Stone" take part in play; the sprite gets the lower-case name, as in "grass".
            var part = Add<Image>(name, map.transform);
            part.sprite = new Sprite { name = name.ToLower() };
            var rad = degree * Mathf.Deg2Rad;
            // For example 90 degrees gives (0, 2) and 180 gives (-2, 0).
            part.transform.position = new Vector3(2 * Mathf.Cos(rad), 2 * Mathf.Sin(rad));
        }
        return map;
    }
}
