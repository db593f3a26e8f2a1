// Plays Unity's part for the game: builds the three scenes that the scripts load, with every
// object, name and field they look up, and blank placeholder sprites, clips and materials.
using System;
using BehaviorDesigner.Runtime;
using KBEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code: Register links a scene name to its builder for Engine.LoadScene, and
/// each builder creates the objects the game's scripts look up by name and sets the fields an
/// inspector would otherwise fill. Objects meant to start hidden are made active, filled with their
/// children, and deactivated last.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // These names have to match the strings given to Engine.LoadScene, as "StartScenes" in
        // Host.Start.
        Engine.Register("StartScenes", StartScenes);
        Engine.Register("MainScenes", MainScenes);
        Engine.Register("BattleScenes", BattleScenes);
    }

    static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        // With false, the new object's local transform is kept relative to the parent; a null
        // parent puts it at the scene root.
        go.transform.SetParent(parent, false);
        return go;
    }

    static Text Label(string name, Transform parent, string text, bool language = false)
    {
        Text label = Go(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        // Only labels marked language get LanguageText; the rest keep the text given here, such as
        // the names and levels that start empty.
        if (language) label.gameObject.AddComponent<LanguageText>();
        return label;
    }

    /// <summary>A button with SoundPlay and a LanguageText label; onClick is what the scene wires to it.</summary>
    static Button Btn(string name, Transform parent, string label, Action onClick = null)
    {
        Button button = Go(name, parent, typeof(Image), typeof(Button), typeof(SoundPlay)).GetComponent<Button>();
        Label("Text", button.transform, label, true);
        // The lambda adapts the System.Action to the UnityAction that AddListener takes; with no
        // onClick the button is left without a listener here.
        if (onClick != null) button.onClick.AddListener(() => onClick());
        return button;
    }

    static GameObject Panel(string name, Transform canvas, params Type[] components)
    {
        GameObject panel = Go(name, canvas, components);
        // The Image is added after the given components, so every panel has one.
        panel.AddComponent<Image>();
        return panel;
    }

    /// <summary>A button that opens the panel, and one inside it that closes it.</summary>
    static void Opened(GameObject panel, string openName, string label, Transform at, string closeName)
    {
        Btn(openName, at, label, () => panel.SetActive(true));
        // The close button sits inside the panel and hides with it; the panel is hidden last,
        // after both buttons exist.
        Btn(closeName, panel.transform, "返回", () => panel.SetActive(false));
        panel.SetActive(false);
    }

    /// <summary>"Victory or defeat": nine stars, one for each unit a level can hold.</summary>
    static VictoryOrDefeat Stars(Transform parent)
    {
        VictoryOrDefeat vod = Go("Victory or defeat", parent, typeof(Image), typeof(VictoryOrDefeat)).GetComponent<VictoryOrDefeat>();
        vod.childs = new GameObject[9];
        // Children are named Star1 to Star9 in order, so childs[0] is Star1.
        for (int i = 0; i < 9; i++) vod.childs[i] = Go("Star" + (i + 1), vod.transform, typeof(Image));
        return vod;
    }

    /// <summary>
    /// One shared effect source at the root with four placeholder clips; both MainScenes and
    /// BattleScenes build it.
    /// </summary>
    static void Sounds()
    {
        GameObject go = Go("SoundEffectManager", null, typeof(AudioSourceManage), typeof(AudioSource), typeof(SoundEffectManager));
        go.GetComponent<AudioSourceManage>().audioType = AudioType.SoundEffect;
        SoundEffectManager manager = go.GetComponent<SoundEffectManager>();
        manager.buttonClip = new AudioClip("button");
        manager.shuidiClip = new AudioClip("shuidi");
        manager.beginClip = new AudioClip("begin");
        manager.characterApper = new AudioClip("character appear");
    }

    static AudioSource Music(string clip, bool playing)
    {
        AudioSource source = Go("BGM", null, typeof(AudioSourceManage), typeof(AudioSource)).GetComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        // True starts the main theme on load; the battle track is made with false and handed to
        // BattleProcess as backgroundAudio.
        source.playOnAwake = playing;
        return source;
    }

    static void StartScenes()
    {
        Label("Title", Go("Canvas").transform, "登录中");
        Go("StartPage", null, typeof(StartPage));
        GameObject client = Go("KBEngine", null, typeof(ClientApp), typeof(ConnectedStatus));
        // The client object is kept across the loads of later scenes, so its ClientApp and the
        // connection it makes outlive StartScenes.
        UnityEngine.Object.DontDestroyOnLoad(client);
        // The panel is made once, registered as a prefab and given to ConnectedStatus as
        // connectedPrefab; its ReconnectBtn gets no listener here.
        GameObject reconnect = Panel("ReconnectPanel", null);
        Label("Text", reconnect.transform, "连接已断开", true);
        Btn("ReconnectBtn", reconnect.transform, "重新连接");
        Engine.Prefab(reconnect);
        client.GetComponent<ConnectedStatus>().connectedPrefab = reconnect;
    }

    static void MainScenes()
    {
        Go("LanguageManage", null, typeof(LanguageManage));
        Sounds();
        Music("main bgm", true);
        Go("StoreManage", null, typeof(StoreManage));
        Go("World", null, typeof(World));
        // The canvas carries CheckVersionMatch; the version panel built below is its child and
        // starts hidden.
        Transform canvas = Go("Canvas", null, typeof(CheckVersionMatch)).transform;

        MainPage page = Go("MainPage", canvas, typeof(MainPage)).GetComponent<MainPage>();
        Transform p = page.transform;
        page.nameText = Label("NameText", p, "");
        page.levelText = Label("LevelText", p, "");
        page.rankingText = Label("RankingText", p, "");
        page.vod = Stars(p);
        page.rankingGameBtn = Btn("RankingGameBtn", p, "排位赛");
        page.rankingGame_Attack_Btn = Btn("RankingGameAttackBtn", p, "进攻排位赛");
        page.matchPanel = Panel("MatchPanel", p);
        Label("Text", page.matchPanel.transform, "匹配中", true);
        page.matchPanel.SetActive(false);

        GameObject names = Panel("ChangeNamePanel", canvas, typeof(ChangeName));
        InputField input = Go("InputField", names.transform, typeof(InputField)).GetComponent<InputField>();
        // The placeholder is an empty Text under the field, and DefineBtn gets no listener here.
        input.placeholder = Label("Placeholder", input.transform, "");
        Btn("DefineBtn", names.transform, "确定");
        Opened(names, "ChangeNameBtn", "改名", p, "CloseNameBtn");

        GameObject ranking = Panel("RankingPanel", canvas, typeof(RankingManage));
        // Builds the path RankingPanel/Scroll/Panel/Grid, with a RectTransform only on Panel.
        Go("Grid", Go("Panel", Go("Scroll", ranking.transform).transform, typeof(RectTransform)).transform);
        // The row is built at the root, not under Grid, then registered as a prefab and given to
        // RankingManage as rankingInfoPrefab.
        GameObject row = Go("RankingInfo", null, typeof(Image), typeof(RankingInfo));
        // Four backgrounds in this order: rank1, rank2, rank3, rank.
        row.GetComponent<RankingInfo>().rankingBackgrounds = new[] { new Sprite("rank1"), new Sprite("rank2"), new Sprite("rank3"), new Sprite("rank") };
        Label("RankingText", row.transform, "");
        Label("LevelText", row.transform, "");
        Label("NameText", row.transform, "");
        Stars(row.transform);
        Engine.Prefab(row);
        ranking.GetComponent<RankingManage>().rankingInfoPrefab = row;
        Opened(ranking, "RankingBtn", "排行榜", p, "CloseRankingBtn");

        GameObject setUp = Panel("SetUpPanel", canvas, typeof(SetUpManage));
        // The on sprite is at index 0 and off at 1; MusicBtn and SoundEffectBtn both start
        // labelled 开启.
        setUp.GetComponent<SetUpManage>().setupSprites = new[] { new Sprite("on"), new Sprite("off") };
        Label("MusicLabel", setUp.transform, "音乐", true);
        Btn("MusicBtn", setUp.transform, "开启");
        Label("SoundEffectLabel", setUp.transform, "音效", true);
        Btn("SoundEffectBtn", setUp.transform, "开启");
        Btn("LanguageBtn", setUp.transform, "切换语言");
        LanguageText language = Label("LanguageName", setUp.transform, "中文").gameObject.AddComponent<LanguageText>();
        // LanguageName is the only label set to Local; its two entries map 中文 to {0} and English
        // to {1}.
        language.loadType = LoadType.Local;
        language.languageString = new[] { new LanguageString { key = "中文", values = new[] { 0 } }, new LanguageString { key = "English", values = new[] { 1 } } };
        Opened(setUp, "SetUpBtn", "设置", p, "CloseSetUpBtn");

        GameObject version = Panel("CheckVersionMatch", canvas);
        Label("Text", version.transform, "版本不匹配", true);
        Btn("UpdateVersion", version.transform, "更新");
        version.SetActive(false);
    }

    /// <summary>
    /// One builder for both fighters: the flag sets isPlayer, and only the computer side gets
    /// BehaviorTree and AIControl.
    /// </summary>
    static GameObject Fighter(string name, bool player)
    {
        GameObject fighter = Go(name, null, typeof(Animator), typeof(AudioSourceManage), typeof(AudioSource), typeof(CharacterSoundEffect), typeof(CharacterControl));
        fighter.GetComponent<Animator>().AddTrigger("Dodge", "dodge", 0.5f);
        fighter.GetComponent<AudioSourceManage>().audioType = AudioType.SoundEffect;
        CharacterSoundEffect sounds = fighter.GetComponent<CharacterSoundEffect>();
        // Clip names carry the fighter name, so the enemy's attack clip is "Enemy attack".
        sounds.deathClip = new AudioClip(name + " death");
        sounds.attackClip = new AudioClip(name + " attack");
        sounds.dodgeClip = new AudioClip(name + " dodge");
        sounds.beginClip = new AudioClip(name + " begin");
        sounds.zhuangjiClip = new AudioClip(name + " zhuangji");
        CharacterControl control = fighter.GetComponent<CharacterControl>();
        control.isPlayer = player;
        control.center = Go("center", fighter.transform, typeof(BoxCollider)).transform;
        Transform body = Go("body", fighter.transform, typeof(BoxCollider), typeof(CollisionCheck)).transform;
        // center and body get the same box: centred at local (0,1,0) with size 1 by 2 by 1, so it
        // spans y 0 to 2 above the fighter's origin.
        foreach (Transform box in new[] { control.center, body })
        {
            box.localPosition = new Vector3(0, 1, 0);
            box.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
        }
        if (!player)
        {
            fighter.AddComponent<BehaviorTree>();
            fighter.AddComponent<AIControl>();
        }
        // Registered as a prefab like the reconnect panel and ranking row; Spawn receives both
        // through spawn.objects, Player at index 0 and Enemy at 1.
        Engine.Prefab(fighter);
        return fighter;
    }

    static void BattleScenes()
    {
        Go("LanguageManage", null, typeof(LanguageManage));
        Sounds();
        Go("Main Camera", null, typeof(Camera), typeof(CameraShake)).transform.position = new Vector3(0, 3, -10);
        Spawn spawn = Go("Spawn", null, typeof(Spawn)).GetComponent<Spawn>();
        Go("Point1", spawn.transform).transform.position = new Vector3(-2, 0.5f, 0);
        Go("Point2", spawn.transform).transform.position = new Vector3(2, 0.5f, 0);
        spawn.objects = new[] { Fighter("Player", true), Fighter("Enemy", false) };
        AudioSource bgm = Music("battle bgm", false);
        GameManage manage = Go("GameManage", null, typeof(GameManage)).GetComponent<GameManage>();
        GameObject background = Go("Background");
        GameObject platform = Go("taimian", background.transform, typeof(Renderer), typeof(BoxCollider));
        // The platform goes on the layer named "Plane", and its collider is 10 wide, 1 high and 4
        // deep.
        platform.layer = LayerMask.NameToLayer("Plane");
        platform.GetComponent<BoxCollider>().size = new Vector3(10, 1, 4);
        // Index 0 is put on the platform now; both materials are handed to BattleProcess as
        // materials.
        Material[] materials = { new Material("platform"), new Material("platform cut") };
        platform.GetComponent<Renderer>().material = materials[0];
        // Stars1 and Stars2 are empty root objects handed to BattleProcess as twos.
        GameObject[] twos = { Go("Stars1"), Go("Stars2") };

        Transform canvas = Go("Canvas").transform;
        GameObject loading = Go("UIImage", canvas, typeof(Image), typeof(UIAnimation));
        // The loading image is set to rotate by -180 on z and starts hidden.
        loading.GetComponent<UIAnimation>().isRotation = true;
        loading.GetComponent<UIAnimation>().rotationExtent = new Vector3(0, 0, -180);
        loading.SetActive(false);
        Transform vs = Go("VS", canvas, typeof(Image)).transform;
        // Only VSText gets text; the names and levels start empty, and the whole VS group starts
        // hidden.
        foreach (string text in new[] { "VSText", "SelfName", "EnemyName", "SelfLevel", "EnemyLevel" }) Label(text, vs, text == "VSText" ? "VS" : "");
        vs.gameObject.SetActive(false);
        Text number = Label("NumberText", canvas, "", true);
        Text begin = Label("BeginText", canvas, "开始", true);

        BattleInfo info = Go("BattleInfo", canvas, typeof(BattleInfo)).GetComponent<BattleInfo>();
        info.selfName = Label("SelfName", info.transform, "");
        info.selfLevel = Label("SelfLevel", info.transform, "");
        info.selfScore = Label("SelfScore", info.transform, "");
        info.enemyName = Label("EnemyName", info.transform, "");
        info.enemyLevel = Label("EnemyLevel", info.transform, "");
        info.enemyScore = Label("EnemyScore", info.transform, "");
        PowerSlider[] powers = new PowerSlider[2];
        for (int i = 0; i < 2; i++)
        {
            powers[i] = Go(i == 0 ? "SelfPower" : "EnemyPower", info.transform, typeof(Slider), typeof(PowerSlider)).GetComponent<PowerSlider>();
            // The copy gives each lambda its own slider: the loop's i is shared, so capturing
            // powers[i] would read index 2 once the loop ends and throw.
            PowerSlider power = powers[i];
            power.GetComponent<Slider>().onValueChanged.AddListener(v => power.OnValueChanged());
            Label("PowerText", power.transform, "");
        }
        // Index 0 is SelfPower and index 1 EnemyPower.
        info.selfPowerSlider = powers[0];
        info.enemyPowerSlider = powers[1];

        PushBtn push = Go("PushBtn", canvas, typeof(PushBtn)).GetComponent<PushBtn>();
        push.attackSprites = new[] { new Sprite("attack"), new Sprite("attack pressed") };
        Btn("Nihility", push.transform, "闪避");
        // Dodge is a plain Button with no listener here, while attack uses an EventTrigger, so
        // Host's press and release commands reach AttackDown and AttackUp.
        EventTrigger attack = Go("Attack", push.transform, typeof(Image), typeof(EventTrigger)).GetComponent<EventTrigger>();
        Label("Text", attack.transform, "进攻", true);
        attack.pointerDown.AddListener(push.AttackDown);
        attack.pointerUp.AddListener(push.AttackUp);

        VictoryOrFailurePanel results = Panel("VictoryOrFailurePanel", canvas, typeof(VictoryOrFailurePanel)).GetComponent<VictoryOrFailurePanel>();
        results.hideObjects = new[] { info.gameObject, push.gameObject };
        Label("VictoryOrFailureText", results.transform, "获胜", true);
        // The 等级 caption is a child of LevelText, not of the panel, so the level value and its
        // caption are separate Texts.
        Label("Text", Label("LevelText", results.transform, "").transform, "等级", true);
        Stars(results.transform);
        Btn("ReturnBtn", results.transform, "返回");
        Btn("MatchBtn", results.transform, "再来一局");
        // The panel is hidden once filled and is reached through GameManage's vofp field.
        results.gameObject.SetActive(false);
        manage.vofp = results;

        BattleProcess process = Go("BattleProcess", null, typeof(BattleProcess)).GetComponent<BattleProcess>();
        // BattleProcess creates none of these: it gets Background, the star groups, VS, both
        // materials, the silent battle track, the loading image and the two texts built above.
        process.panel = background;
        process.twos = twos;
        process.vs = vs;
        process.materials = materials;
        process.backgroundAudio = bgm;
        process.uiImage = loading;
        process.numberText = number;
        process.beginText = begin;
    }
}
