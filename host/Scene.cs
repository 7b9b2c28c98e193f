// Builds the desktop scene: the objects, assets and prefabs that the engine's scene files would
// hold, their fields set, everything inactive until woken, managers first.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Build may run again: Apps and sprites start as new, empty dictionaries, so no app or sprite from
/// an earlier build is reused.
/// </summary>
public static class Scene {
    /// <summary>The app assets by name.</summary>
    public static Dictionary<string, AppBase> Apps;
    private static Dictionary<string, Sprite> sprites;
    private static Transform holder;

    public static void Build() {
        Engine.Reset();
        Apps = new Dictionary<string, AppBase>();
        sprites = new Dictionary<string, Sprite>();

        // Assets
        var clock = App<AppBase>("Clock");
        clock.maxenergy = 10000;
        App<AppBase>("Settings");
        App<LCTalk>("LCTalk");
        // The order sets each app's place in the store grid.
        string[] store = { "ExampleApp", "ChatCPU", "NewBean", "LCSecure", "WangPan", "LCOut", "Torch", "Bird" };
        App<ExampleApp>("ExampleApp");
        App<ChatCPU>("ChatCPU");
        App<NewBean>("NewBean");
        App<LCSecureAppBase>("LCSecure");
        App<WangPanAppBase>("WangPan");
        App<AppBase>("LCOut");
        App<AppBase>("Torch");
        App<AppBase>("Bird");
        // One event instance, shared by the settings window's song button and the AudioManager's
        // bgmEvent.
        var music = ScriptableObject.CreateInstance<PlayAudioEventSO>();
        music.name = "PlayAudioEvent";

        var camera = Root("Main Camera");
        camera.AddComponent<Camera>();
        var managers = Root("Managers");
        var canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        // The prefab holder is never activated, so everything built under it stays asleep while it
        // stays there.
        holder = Root("Prefabs").transform;
        // Runs after every app is registered and the holder exists, since the prefabs are hung on
        // Apps entries and parented to the holder.
        BuildPrefabs(music);

        // Managers
        var desktop = managers.AddComponent<DesktopManager>();
        var objects = managers.AddComponent<ObjectManager>();
        var time = managers.AddComponent<TimeManager>();
        var tutorial = managers.AddComponent<TutorialManager>();
        var audio = managers.AddComponent<AudioManager>();
        managers.AddComponent<AudioSource>();
        // Set finds fields by name through reflection, private ones included. A misspelled name
        // gives no field and a NullReferenceException, and a private field declared only on a base
        // class is not found.
        Set(audio, "audiomixer", new AudioMixer { name = "Mixer" });
        Set(audio, "soundsource", Make("Sound", managers.transform).AddComponent<AudioSource>());
        audio.startClip = Clip("Day");
        audio.nighttimeClip = Clip("Night");
        // The order gives each clip its index in soundresources.
        audio.soundresources = new[] { Clip("Notice"), Clip("Click"), Clip("Install") };
        audio.bgmEvent = music;
        tutorial.intro = new List<string> { "警告！你的手机正在遭受黑暗能量的攻击！", "我是教学用AI，我来教你守住它。", "先点一下模式按钮，看看各个应用的数据。" };
        tutorial.energyexplain = new List<string> { "黄色数字是能量，蓝色数字是护盾。", "能量低于零的应用会失效，并把伤害传给它的上一格。", "再点一次模式按钮，回到桌面。" };
        tutorial.openappnote = "打开应用商店看看吧。";
        tutorial.appinstall = new List<string> { "在商店里安装一个应用吧。", "安装应用要消耗内存（RAM）。" };
        tutorial.appexplain = new List<string> { "每个应用都有自己的本领：聊天、护盾、外卖……", "应用能帮时钟分担伤害。", "点模式按钮，看看发生了什么。" };
        tutorial.energydetail = new List<string> { "5号格被攻击了！伤害正沿着格子流向时钟。", "1号格的护盾挡住了伤害。守住时钟，活下去！" };
        tutorial.Talker = Art("Talker");
        objects._Transparent = Art("Transparent");
        objects._Placeholder = Art("Placeholder");

        // Canvas
        var c = canvas.transform;
        objects.UIcenter = Make("UIcenter", c).transform;
        var bar = Make("StatusBar", c, 0, 300).transform;
        Set(time, "_Time", Label("Time", bar, "06:00", -250));
        Set(time, "_Period", Label("Period", bar, "", -150));
        desktop._RamAmount = Label("Ram", bar, "", 200);
        desktop._RamFill = Picture("RamFill", bar, "RamFill", 260);
        Press("ModeButton", c, "模式", desktop.SwitchMode, -200, -300);
        GameObject shop = null;
        // The lambda reads shop when clicked, not now, so the store assigned on the next line is
        // the one it shows.
        Press("StoreButton", c, "商店", () => shop.SetActive(true), 200, -300);
        shop = Make("Store", c);
        shop.SetActive(false);
        shop.AddComponent<Text>().text = "应用商店";
        var storeSignal = shop.AddComponent<TutorialSignalInceptor>();
        storeSignal.sig = 5;
        storeSignal.onenable = true;
        Press("CloseStore", shop.transform, "关闭", () => shop.SetActive(false), 0, 250);
        // Same four-column grid, with rows 200 apart: index 5, LCOut, lands at (-90, -100). Every
        // name in store must have been registered with App above, or the lookup throws
        // KeyNotFoundException.
        for (int i = 0; i < store.Length; i++) Install(shop.transform, Apps[store[i]], -270 + 180 * (i % 4), 100 - 200 * (i / 4));
        var legend = Label("Legend", c, "黄色数字：能量　蓝色数字：护盾", 0, 250).gameObject;
        legend.SetActive(false);
        desktop.displaycontents = new[] { legend };

        var slots = new PositionBase[12];
        var desk = Make("Desktop", c).transform;
        for (int i = 0; i < slots.Length; i++) slots[i] = Slot(desk, i);
        // Slot i links back to slot i-1 in the top row and to the slot above it in the rows below.
        // For example, slot 5 gets slot 1 and slot 9 gets slot 5. Every chain therefore ends at
        // slot 0, whose prev stays null.
        for (int i = 1; i < slots.Length; i++) slots[i].prev = slots[i < 4 ? i - 1 : i - 4];
        // This runs only after every prev is set. Slot 1 gets next {2, 5}, slot 0 gets {1, 4}, and
        // a bottom-row slot gets an empty array.
        foreach (var slot in slots) slot.next = System.Array.FindAll(slots, s => s.prev == slot);
        // Slot 0 is marked as taken by the clock before any app is installed.
        slots[0].isClock = true;
        slots[0].empty = false;
        slots[0].currentapp = clock;
        slots[0].button.image.sprite = clock._Icon;
        Set(time, "_TimeSmall", Label("ClockTime", slots[0].transform, "06:00", 0, -40));
        Set(time, "_Clock", slots[0]);
        slots[1].currentapp = Apps["Settings"];
        slots[1].fixedapp = true;
        slots[2].currentapp = Apps["LCTalk"];
        // Slots 3 to 11 start with the transparent sprite; slots 1 and 2 are given none here.
        for (int i = 3; i < slots.Length; i++) slots[i].button.image.sprite = objects._Transparent;
        desktop.apps = slots;

        var shade = Make("Shade", c);
        shade.AddComponent<ShadeControl>();
        shade.AddComponent<Image>().sprite = Art("NightShade");
        var lose = Label("LosePanel", c, "防御失败").gameObject;
        lose.SetActive(false);
        Set(time, "_LosePanel", lose);
        var particle = Make("Particle", c);
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<Particle>();
        var jump = Make("JumpWindow", c, 0, 870).AddComponent<JumpWindow>();
        jump.icon = Picture("Icon", jump.transform, null);
        jump.sname = Label("Name", jump.transform, "");
        jump.content = Label("Content", jump.transform, "");
        objects._JumpWindow = jump;
        tutorial.jumpWindow = jump;

        // Until here every root is inactive, so nothing woke while fields were being filled. The
        // managers come before the canvas, as the file's header says.
        camera.SetActive(true);
        managers.SetActive(true);
        canvas.SetActive(true);
    }

    private static void BuildPrefabs(PlayAudioEventSO music) {
        var settings = Window<GUIBase>("Settings", "设置");
        var fix = settings.gameObject.AddComponent<SettingsFix>();
        Slide("MasterVolume", settings.transform, fix.Setvolume, 100);
        Slide("MusicVolume", settings.transform, fix.SetMusicVolume, 50);
        Slide("SoundVolume", settings.transform, fix.SetSoundVolume, 0);
        Press("Quit", settings.transform, "退出游戏", fix.Quit, 0, -100);
        var song = Press("Song", settings.transform, "播放歌曲", null, 0, -50).gameObject.AddComponent<AudioDefination>();
        song.bgmClip = Clip("Song");
        song.audioEventSO = music;

        var talk = Window<InterfaceControl>("LCTalk", "LCTalk");
        var panel = Make("ChatPanel", talk.transform, 800);
        var control = panel.AddComponent<ChatControl>();
        control.dialogList = new List<string>();
        control.bubbleList = new List<GameObject>();
        for (int i = 0; i < 4; i++) {
            // The bubbles stack 80 apart, from 150 down to -90, and all start hidden.
            var bubble = Make("Bubble" + i, panel.transform, 0, 150 - 80 * i);
            Label("BubbleText", bubble.transform, "").gameObject.AddComponent<LayoutElement>();
            Picture("BubbleHead", bubble.transform, null, -250);
            bubble.SetActive(false);
            control.bubbleList.Add(bubble);
        }
        var scrollbar = Make("Scrollbar", panel.transform, 300).AddComponent<Scrollbar>();
        talk.ChatPanel = panel.transform;
        var viewFix = talk.gameObject.AddComponent<ScrollViewFix>();
        Set(viewFix, "Scale", talk.transform);
        Set(viewFix, "view", scrollbar);
        Contact(talk.transform, "Contact1", "小林", scrollbar, panel.transform, 100, "在吗？", "听说你的手机被攻击了？", "坚持住，天亮就好了！");
        Contact(talk.transform, "Contact2", "老王", scrollbar, panel.transform, -20, "今晚记得多装几个应用。", "护盾能挡住一次攻击。");
        // The contacts were added after the panel; moving the panel last puts it after them in
        // draw order, so it shows on top.
        panel.transform.SetAsLastSibling();
        panel.SetActive(false);

        var cpuButton = ChatButton<ChatButton>("ChatButton");
        // The listener targets the ChatCPU asset, which lies outside the button's tree, so every
        // copy of the button calls that one shared asset.
        cpuButton.energyEvent = Listen(((ChatCPU)Apps["ChatCPU"]).SetEnergyBuff);
        var cpu = Chat<ChatCPU_GUI>("ChatCPU", "我是ChatCPU，有什么可以帮你？", "今天也要加油哦！");
        cpu.chatButton = cpuButton;
        var bean = (NewBean)Apps["NewBean"];
        var beanButton = ChatButton<NewBeanButton>("NewBeanButton");
        beanButton.energyEvent = Listen(bean.EnergyGain);
        beanButton.shieldEvent = Listen(bean.ShieldGain);
        beanButton.ramEvent = Listen(bean.RamGain);
        Chat<NewBean_GUI>("NewBean", "新豆来啦！今天想要点什么？", "嘿，我是新豆。").chatButton = beanButton;

        var lcout = Window<LCOut>("LCOut", "LC外卖");
        Press("Shit", lcout.transform, "招牌饭 10RAM", lcout.Shit, -150, 0);
        Press("Goose", lcout.transform, "烧鹅 30RAM", lcout.Goose, 0, 0);
        Press("Curry", lcout.transform, "咖喱 60RAM", lcout.Curry, 150, 0);
        var buy = Make("BuyInterface", lcout.transform, 0, -100);
        lcout.slider = Make("Slider", buy.transform).AddComponent<Slider>();
        lcout.text = Label("Text", buy.transform, "", 0, -30);
        buy.SetActive(false);
        lcout.buyInterface = buy.transform;
        var tip = Label("FailureTip", lcout.transform, "内存不足，无法下单！", 0, -150);
        lcout.FailureTip = tip.transform;
        lcout.CanvasGroup = tip.gameObject.AddComponent<CanvasGroup>();
        // The tip stays active and is hidden by alpha 0 alone.
        lcout.CanvasGroup.alpha = 0;
        Set(lcout, "Notification", Art("Notification"));

        // Built by hand instead of through Window, so it repeats Window's zero scale and sets
        // guiprefab itself.
        var torch = Make("TorchGUI", holder);
        torch.transform.localScale = Vector3.zero;
        Label("Title", torch.transform, "手电筒", 0, 100);
        var sw = Picture("Switch", torch.transform, "Torch_Off").gameObject.AddComponent<Button>();
        var torchGui = torch.AddComponent<Torch>();
        torchGui.torch_On = Art("Torch_On");
        torchGui.torch_Off = Art("Torch_Off");
        Apps["Torch"].guiprefab = torchGui;

        // A null note adds no Note label.
        var birdGui = Window<BirdGUI>("Bird", null).transform;
        var initial = Make("InitialPos", birdGui).transform;
        var bird = Picture("Bird", birdGui, "Bird").gameObject;
        var body = bird.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Static;
        bird.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        var controller = bird.AddComponent<BirdController>();
        controller.initialPos = initial;
        controller.upperBound = Make("UpperBound", birdGui, 0, 3).transform;
        var ground = Picture("Ground", birdGui, "Ground", 0, -3.5f).gameObject.AddComponent<BoxCollider2D>();
        ground.size = new Vector2(10, 1);
        ground.isTrigger = true;
        var pipes = Make("Pipes", birdGui).AddComponent<PipesController>();
        pipes.leftBound = Make("LeftBound", birdGui, -4).transform;
        pipes.scoreBound = Make("ScoreBound", birdGui).transform;
        pipes.generateInterval = 2;
        pipes.appBase = Apps["Bird"];
        pipes.birdController = controller;
        pipes.upPipe = Pipe("UpPipe", 3.5f);
        pipes.downPipe = Pipe("DownPipe", -3.5f);
        controller.start = Press("Start", birdGui, "开始", controller.StartGame, 0, -4.5f);
        controller.gameOverImg = Picture("GameOver", birdGui, "GameOver").gameObject;
        Press("Restart", controller.gameOverImg.transform, "重来", controller.StartGame, 0, -1);
        controller.gameOverImg.SetActive(false);
        pipes.scoreTxt = Label("Score", birdGui, "0", -3, 4);
        controller.generateInterTxt = Label("Interval", birdGui, "2.00", 3, 4);

        Window<GUIBase>("ExampleApp", "测试用App：每秒恢复1点能量。");
        Window<LCSecureGUI>("LCSecure", "LC安全：受到的伤害多20%，并把一部分攒起来分给邻居。");
        Window<WangPanGUI>("WangPan", "网盘：能量传导变慢，只有原来的六成。");
    }

    private static T App<T>(string name) where T : AppBase, new() {
        var app = ScriptableObject.CreateInstance<T>();
        app.name = name;
        app._Icon = Art(name + "_Icon");
        // A second App call with the same name replaces the earlier entry in Apps.
        return (T)(Apps[name] = app);
    }

    /// <summary>An app's window prefab: the root at scale 0, with a text saying what it is.</summary>
    private static T Window<T>(string app, string note) where T : GUIBase, new() {
        var root = Make(app + "GUI", holder);
        root.transform.localScale = Vector3.zero;
        if (note != null) Label("Note", root.transform, note, 0, 200);
        var gui = root.AddComponent<T>();
        // Apps[app] must already exist, or this throws KeyNotFoundException. A later window for
        // the same app replaces its guiprefab.
        Apps[app].guiprefab = gui;
        return gui;
    }

    private static T Chat<T>(string app, params string[] greetings) where T : GUIBase, new() {
        // Fields that GUIBase does not declare are filled through dynamic. T must have AIText,
        // buttonTransform and the five dialogue lists, or the assignment throws at run time.
        dynamic gui = Window<T>(app, null);
        gui.AIText = Label("AIText", ((GUIBase)gui).transform, "", 0, 100);
        gui.buttonTransform = (RectTransform)Make("Buttons", ((GUIBase)gui).transform, 0, -50).transform;
        gui.AIDialogues = Lines(Bonus.EnergyRecover, greetings);
        gui.responseDialogues = Lines(Bonus.EnergyRecover, "好的，马上就办！", "收到，已经处理好了。");
        gui.energyDialogues = Lines(Bonus.EnergyRecover, "给我的应用充点能量吧。");
        gui.shieldDialogues = Lines(Bonus.ShieldRecover, "帮我加一层护盾！", "防御要紧，来点护盾。");
        gui.ramDialogues = Lines(Bonus.RamRecover, "我需要更多内存。");
        return (T)gui;
    }

    private static T ChatButton<T>(string name) where T : Component, new() {
        var button = Make(name, holder);
        button.AddComponent<Button>();
        // The same rule applies here: T must have dialogueText, checked only at run time.
        dynamic chat = button.AddComponent<T>();
        chat.dialogueText = Label("dialogueText", button.transform, "");
        return (T)chat;
    }

    private static List<DialogueData> Lines(Bonus bonus, params string[] lines) {
        var list = new List<DialogueData>();
        foreach (var line in lines) {
            var data = ScriptableObject.CreateInstance<DialogueData>();
            data.dialogue = line;
            data.bonusType = bonus;
            list.Add(data);
        }
        return list;
    }

    private static UnityEvent Listen(UnityAction call) {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    private static void Contact(Transform talk, string name, string who, Scrollbar bar, Transform panel, float y, params string[] lines) {
        var contact = Make(name, talk, -150, y);
        Picture("Head", contact.transform, name + "_Head", -60);
        contact.AddComponent<Text>().text = who;
        var chat = contact.AddComponent<LCtalkToChat>();
        Set(chat, "btn", contact.AddComponent<Button>());
        chat.chatName = who;
        chat.dialogList = new List<string>(lines);
        chat.chatPanel = panel;
        chat.scrollbar = bar;
    }

    private static GameObject Pipe(string name, float y) {
        // Parented to the prefab holder, not to the bird window, at x 4 and y ±3.5.
        var pipe = Picture(name, holder, "Pipe", 4, y).gameObject;
        var box = pipe.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1, 3);
        box.isTrigger = true;
        Picture("Mouth", pipe.transform, "PipeMouth");
        return pipe;
    }

    private static void Install(Transform shop, AppBase app, float x, float y) {
        var panel = Make("Install" + app.name, shop, x, y);
        var icon = Picture("Icon", panel.transform, null, 0, 30);
        var cost = Label("Cost", panel.transform, "", 0, -20);
        var state = Label("State", panel.transform, "未安装", 0, -40);
        var get = Press("Get" + app.name, panel.transform, "获取", null, 0, -60);
        var install = panel.AddComponent<AppInstallPanel>();
        Set(install, "installedapp", app);
        Set(install, "_AppIcon", icon);
        Set(install, "_InstallButton", get);
        Set(install, "_StateText", state);
        Set(install, "_CostText", cost);
        var signal = get.gameObject.AddComponent<TutorialSignalInceptor>();
        signal.sig = 6;
        // InstallApp is added first, so on each click it runs before the tutorial signal.
        get.onClick.AddListener(install.InstallApp);
        get.onClick.AddListener(signal.Signal);
    }

    private static PositionBase Slot(Transform desk, int i) {
        // Four columns 180 apart and rows 150 apart, so slot 5 sits at (-90, 0). The 160 by 140
        // collider leaves gaps of 20 and 10, so neighbouring slots never overlap.
        var g = Make("Slot" + i, desk, -270 + 180 * (i % 4), 150 - 150 * (i / 4));
        g.AddComponent<Image>();
        var button = g.AddComponent<Button>();
        g.AddComponent<BoxCollider2D>().size = new Vector2(160, 140);
        var slot = g.AddComponent<PositionBase>();
        slot.button = button;
        // Slot 0 holds the clock and gets no OpenGUI listener, so pressing it opens nothing.
        if (i > 0) button.onClick.AddListener(slot.OpenGUI);
        slot.energydisplay = Label("Energy", g.transform, "", 0, -50);
        slot.energydisplay.gameObject.SetActive(false);
        slot.shadepanel = Picture("Shade", g.transform, "Shade").gameObject;
        slot.shadepanel.SetActive(false);
        return slot;
    }

    private static GameObject Root(string name) {
        var g = new GameObject(name, typeof(RectTransform));
        g.SetActive(false);
        return g;
    }

    private static GameObject Make(string name, Transform parent, float x = 0, float y = 0) {
        var g = new GameObject(name, typeof(RectTransform));
        // With worldPositionStays false, the coordinates stay local, and the next line sets them.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    private static Text Label(string name, Transform parent, string text, float x = 0, float y = 0) {
        var label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Image Picture(string name, Transform parent, string sprite, float x = 0, float y = 0) {
        var image = Make(name, parent, x, y).AddComponent<Image>();
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    private static Button Press(string name, Transform parent, string label, UnityAction call, float x = 0, float y = 0) {
        var button = Label(name, parent, label, x, y).gameObject.AddComponent<Button>();
        if (call != null) button.onClick.AddListener(call);
        return button;
    }

    private static void Slide(string name, Transform parent, UnityAction<float> call, float y) {
        var slider = Make(name, parent, 0, y).AddComponent<Slider>();
        slider.minValue = -80;
        slider.maxValue = 20;
        slider.onValueChanged.AddListener(call);
    }

    private static Sprite Art(string name) {
        // One sprite per name: the torch switch's image and torch_Off get the same Sprite object.
        if (!sprites.TryGetValue(name, out var sprite)) sprites[name] = sprite = new Sprite { name = name };
        return sprite;
    }

    /// <summary>
    /// Not cached: every call makes a new clip, even for a name used before.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>Sets a field the way the engine's loader does, private [SerializeField] ones too.</summary>
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
