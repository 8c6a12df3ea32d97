/*
 * Builds in code the object tree the game scripts look up. Every object is made under one root,
 * which stays inactive while components are added and public fields are wired. Once all wiring is
 * done the root is activated and the engine is run. Objects are registered by name, and asking for
 * an existing name reuses that object, so several components can share one object. Popups go into
 * Popup_Manager's list at fixed indexes, and the effect prefabs given to EffectManager are made
 * inactive and outside the tree.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The scene the scripts expect, built in code as the engine would load it: one object per manager and screen, the popups by index,
// the effect prefabs, their public fields wired. The tests build the same scene.
public class Scene
{
    /// <summary>
    /// Holds only objects made through Add; prefabs and their particle children are never put here,
    /// so the indexer can't find them.
    /// </summary>
    readonly Dictionary<string, GameObject> m_Objects = new Dictionary<string, GameObject>();
    /// <summary>
    /// Parent of every object added without a named parent.
    /// </summary>
    GameObject m_Root;

    /// <summary>
    /// Throws KeyNotFoundException naming the missing object instead of returning null, so a
    /// mistyped command fails with a readable message.
    /// </summary>
    public GameObject this[string name]
    {
        get
        {
            GameObject found;
            if (!m_Objects.TryGetValue(name, out found))
            {
                throw new KeyNotFoundException("no object " + name);
            }
            return found;
        }
    }

    /// <summary>
    /// GetComponent of the named object; an unknown name throws through the indexer.
    /// </summary>
    public T Get<T>(string name)
    {
        return this[name].GetComponent<T>();
    }

    // A fresh engine, fresh game statics, the scene loaded (Awake, OnEnable) and its first frames run (Start).
    public static Scene Build(string serverUrl)
    {
        Engine.Reset(typeof(GameManager).Assembly);
        foreach (Type made in new[] { typeof(TableDataManager), typeof(TimeManager), typeof(SoundManager) })
        {
            // Clears the private static instance field of Singleton<T> for these three types, so
            // each Build starts without a singleton left from an earlier one; if that field were
            // missing, GetField would return null and Build would fail here.
            typeof(Singleton<>).MakeGenericType(made).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        var scene = new Scene();
        scene.m_Root = new GameObject("Scene");
        // The root stays inactive until everything is added and wired, so no script's Awake or
        // OnEnable sees a half-built scene.
        scene.m_Root.SetActive(false);

        var gameManager = scene.Add<GameManager>("GameManager");
        var popups = scene.Add<Popup_Manager>("Popup_Manager");
        scene.Add<ObjectPool>("ObjectPool");
        // GameField is made as a child of MatchManager; the Transform case of Add adds no
        // component.
        scene.Add<MatchManager>("MatchManager").GameField = scene.Add<Transform>("GameField", "MatchManager").gameObject;

        var stages = scene.Add<StageItemManager>("StageItemManager");
        stages.stageitems = new List<GameObject>();
        // Makes twenty objects, Stage1 to Stage20, at x = i with y alternating 0 and 1; for
        // example Stage4 (i = 3) sits at (3, 1, 0).
        for (int i = 0; i < 20; i++)
        {
            Transform stage = scene.Add<Transform>("Stage" + (i + 1), "StageItemManager");
            stage.position = new Vector3(i, i % 2, 0f);
            stages.stageitems.Add(stage.gameObject);
        }
        var missions = scene.Add<MissionManager>("MissionManager");
        // MissionManager.ContinueBonus indexes this list: type 0 adds 5 moves and type 1 adds 10.
        missions.continuemove = new List<int> { 5, 10 };

        var loading = scene.Add<Loading>("Loading");
        // Loading.Circle and Loading.Icon are children of Loading.root, so they are shown only
        // while Loading.root is active.
        loading.root = scene.Add<Transform>("Loading.root", "Loading").gameObject;
        loading.loading1 = scene.Add<Transform>("Loading.Circle", "Loading.root").gameObject;
        loading.loading2 = scene.Add<Transform>("Loading.Icon", "Loading.root").gameObject;

        scene.Add<SpriteRenderer>("Background");
        // Reuses the Background object from the line above, so the SpriteRenderer and Background
        // share it; m_ListBG gets sprites named BG_0 to BG_4.
        scene.Add<Background>("Background").m_ListBG = Sprites("BG_", 5);
        scene.Add<gateway>("gateway").gatewaybg = scene.Add<UISprite>("gatewaybg", "gateway");

        var effects = scene.Add<EffectManager>("EffectManager");
        // Every public EffectManager field whose name starts with PF_ gets a prefab built from
        // that name, so a new PF_ field is filled without a change here.
        foreach (FieldInfo field in typeof(EffectManager).GetFields())
        {
            if (field.Name.StartsWith("PF_"))
            {
                field.SetValue(effects, Prefab(field.Name));
            }
        }

        scene.Add<NetWorkManager>("NetWorkManager");
        scene.Add<MadDaeriRest>("MadDaeriRest").serverUrl = serverUrl;
        scene.Add<InAppPurchaser>("InAppPurchaser");
        scene.Add<GPGS_Manager>("GPGS_Manager");
        scene.Add<GCIC_Manager>("GCIC_Manager");
        scene.Add<AdMob_Manager>("AdMob_Manager");
        scene.Add<UnityAds_Manager>("UnityAds_Manager");
        // Both components sit on the same object.
        scene.Add<GoogleAnalytics_Manager>("GoogleAnalytics_Manager").googleAnalytics = scene.Add<GoogleAnalyticsV4>("GoogleAnalytics_Manager");
        scene.Add<IGAWorks_Manager>("IGAWorks_Manager");
        scene.Add<FaceBook_Manager>("FaceBook_Manager");
        scene.Add<FCM_Manager>("FCM_Manager");
        scene.Add<FaceBookAds_Manager>("FaceBookAds_Manager");
        scene.Add<AdColony_Manager>("AdColony_Manager");

        var map = scene.Add<WorldMapUI>("WorldMapUI");
        scene.Add<GameUI>("WorldMapUI").m_GameState = GAMESTATE.WorldMap;
        // Every public UILabel or UISprite field of WorldMapUI gets its own child object, named
        // after the field.
        foreach (FieldInfo field in typeof(WorldMapUI).GetFields())
        {
            if (field.FieldType == typeof(UILabel) || field.FieldType == typeof(UISprite))
            {
                field.SetValue(map, scene.Add(field.FieldType, field.Name, "WorldMapUI"));
            }
        }
        scene.Add<dailyrewardgoldani>("dailyrewardgold").m_worldmap = map;
        // Turned off while the root is still inactive, so it stays off once the root is activated.
        scene["dailyrewardgold"].SetActive(false);
        scene.Add<Animator>("freecoin").stateName = "IDLE";
        // Each of these objects gets an Animator before ButtonAniManager, whose Init rebinds the
        // Animator on its own object.
        foreach (string button in new[] { "goldplus", "missionicon" })
        {
            scene.Add<Animator>(button);
            scene.Add<ButtonAniManager>(button);
        }

        var carport = scene.Add<CarPortManager>("CarPort");
        scene.Add<GameUI>("CarPort").m_GameState = GAMESTATE.CarPort;
        carport.SuperSaleIcon = scene.Add<UISprite>("CarPort.SuperSaleIcon", "CarPort");
        carport.MyGold = scene.Add<UILabel>("CarPort.MyGold", "CarPort");
        // These are the two screens GameManager.SetGameState switches between, each carrying the
        // GameUI state set above.
        gameManager.m_ListUI = new List<GameUI> { map.GetComponent<GameUI>(), carport.GetComponent<GameUI>() };
        scene.Add<WorldMap_UI>("WorldMap_UI").ui_carport = carport;

        // Sized GameCenter + 1 = 41 null slots, so every PopupIndex value is a valid index; slots
        // not filled below stay null.
        popups.popup_list = new List<GameObject>(new GameObject[(int)PopupIndex.GameCenter + 1]);
        scene.Popup<Parent_Pop>(0, "AdsRewardPop");
        scene.Popup<OptionPop>(1, "OptionPop").lb_InputField = scene.Add<UILabel>("OptionPop.lb_InputField", "OptionPop");
        var shop = scene.Popup<ShopPop>((int)PopupIndex.Shop, "ShopPop");
        shop.MyGold = scene.Add<UILabel>("ShopPop.MyGold", "ShopPop");
        shop.freecoin = scene.Add<UISprite>("ShopPop.freecoin", "ShopPop");
        shop.freecointime = scene.Add<UILabel>("ShopPop.freecointime", "ShopPop");
        shop.adsfree = scene.Add<UISprite>("ShopPop.adsfree", "ShopPop");
        shop.adsfreebought = scene.Add<UILabel>("ShopPop.adsfreebought", "ShopPop");
        // Starts hidden; ShopPop.RestoreSetting shows it.
        shop.adsfreebought.gameObject.SetActive(false);
        scene.Popup<GameContinuePop>(4, "GameContinuePop");
        scene.Popup<Parent_Pop>((int)PopupIndex.LevelFailChange, "LevelFailChangePop");
        scene.Popup<Parent_Pop>(26, "MissionPop");
        scene.Popup<Parent_Pop>(27, "MissionCompletePop");
        scene.Popup<NoticePop>((int)PopupIndex.Notice, "NoticePop").lb_Notice = scene.Add<UILabel>("NoticePop.lb_Notice", "NoticePop");
        scene.Popup<Parent_Pop>(34, "FreeCoinListPop");
        scene.Popup<SpecialItemPop>((int)PopupIndex.SpecialItem, "SpecialItemPop").packagegold = new List<int> { 2200, 11000, 33000, 110000 };
        scene.Popup<Parent_Pop>(38, "SharePop");
        scene.Popup<Game_Center>((int)PopupIndex.GameCenter, "GameCenterPop").lb_Login = scene.Add<UILabel>("GameCenterPop.lb_Login", "GameCenterPop");

        // Popups and dailyrewardgold stay off after this, because their own active flag is false.
        scene.m_Root.SetActive(true);
        Engine.RunUntilIdle(5f);
        return scene;
    }

    T Add<T>(string name, string parent = null) where T : Component
    {
        return (T)Add(typeof(T), name, parent);
    }

    // The named object's component of that type, the object made (under parent, else the scene's root) when it is new.
    Component Add(Type type, string name, string parent)
    {
        GameObject gameObject;
        // An existing name is reused and parent is then ignored, so a second Add with that name
        // only adds a component.
        if (!m_Objects.TryGetValue(name, out gameObject))
        {
            gameObject = new GameObject(name);
            // A named parent must already have been added, or the indexer throws.
            gameObject.transform.SetParent(parent == null ? m_Root.transform : this[parent].transform);
            m_Objects[name] = gameObject;
        }
        // Every GameObject already has a Transform, so none is added; the object itself is what
        // the call makes.
        if (type == typeof(Transform))
        {
            return gameObject.transform;
        }
        // AddComponent<T> is called through reflection because the type is known only at run time,
        // as in the WorldMapUI field loop.
        return (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(gameObject, null);
    }

    /// <summary>
    /// Makes the popup's object under the root, hides it, and stores it at index in
    /// Popup_Manager.popup_list, which must already be large enough; Popup_Manager.Popup_Push shows
    /// it later.
    /// </summary>
    T Popup<T>(int index, string name) where T : Parent_Pop
    {
        T popup = Add<T>(name);
        popup.gameObject.SetActive(false);
        this["Popup_Manager"].GetComponent<Popup_Manager>().popup_list[index] = popup.gameObject;
        return popup;
    }

    /// <summary>
    /// Names are the prefix plus a 0-based index, so count 5 with prefix BG_ gives BG_0 to BG_4.
    /// </summary>
    static List<Sprite> Sprites(string prefix, int count)
    {
        var sprites = new List<Sprite>();
        for (int i = 0; i < count; i++)
        {
            sprites.Add(new Sprite { name = prefix + i });
        }
        return sprites;
    }

    // An effect prefab (inactive, as a prefab asset is not in the scene): ItemEffect with its particles and colours for the default
    // effect, the class EffectManager asks for the others, a ParticleManager with one particle system (six, one a colour, where
    // EffectManager picks one by colour) for the rest; the second lightning, handed out unplayed, restores itself (EffectRestore).
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // Made inactive before any component is added, so the components don't start on the prefab
        // itself; it has no parent and is not registered.
        prefab.SetActive(false);
        switch (name)
        {
            case "PF_DefaultEffect":
                var item = prefab.AddComponent<ItemEffect>();
                item.touch = Particle(prefab, "touch");
                item.Switching_Circle = Particle(prefab, "Switching_Circle");
                item.Switching_Shine = Particle(prefab, "Switching_Shine");
                item.brustRing = Particle(prefab, "brustRing");
                item.Powder = Particle(prefab, "Powder");
                item.Flash = Particle(prefab, "Flash");
                item.m_ListColor = new List<Color> { new Color(1f, 0.6f, 0f), new Color(1f, 0f, 0f), new Color(1f, 1f, 0f), new Color(0.6f, 0f, 1f), new Color(0f, 0f, 1f), new Color(0f, 1f, 0f) };
                break;
            case "PF_LightningEffect":
                prefab.AddComponent<RainbowEffect>();
                break;
            case "PF_LineEffect":
                prefab.AddComponent<LineEffect>();
                break;
            case "PF_SignEffect":
                prefab.AddComponent<SignEffect>();
                break;
            case "PF_ChameleonEffect":
                var animator = prefab.AddComponent<Animator>();
                animator.stateName = "Chameleon";
                animator.length = 0.5f;
                prefab.AddComponent<SprAnimManager>();
                break;
            default:
                var particles = prefab.AddComponent<ParticleManager>();
                particles.m_ListParticle = new List<ParticleSystem>();
                // These three prefabs get one particle system per colour, named RED to ORANGE (i +
                // 1 skips None). Every other prefab gets one system named after the prefab without
                // its PF_ prefix, so PF_LightningEffect2 gives LightningEffect2.
                bool byColor = name == "PF_DefaultPiece" || name == "PF_NormalEffect" || name == "PF_TimeBombEffect";
                for (int i = 0; i < (byColor ? 6 : 1); i++)
                {
                    particles.m_ListParticle.Add(Particle(prefab, byColor ? ((ColorType)(i + 1)).ToString() : name.Substring(3)));
                }
                if (name == "PF_LightningEffect2")
                {
                    prefab.AddComponent<EffectRestore>();
                }
                break;
        }
        return prefab;
    }

    /// <summary>
    /// Each particle system sits on its own child of the prefab, named after it.
    /// </summary>
    static ParticleSystem Particle(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child.AddComponent<ParticleSystem>();
    }
}
