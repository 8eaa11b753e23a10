// The engine's part for the duel scene: it builds the scene's objects and prefabs as the scene file
// would, on the engine stand-in. Tests use the same fighter prefab.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DuelScene
{
    /// <summary>
    /// Fighters are put on this layer, and their targets mask is built from it: 1 &lt;&lt; 8 = 256,
    /// a mask that selects only the layer the fighters themselves are on.
    /// </summary>
    public const int HeroLayer = 8;
    /// <summary>
    /// The constructor fills these so the host can pick fighters, start the fight and watch the
    /// bars and panels. winPanel, losePanel and unlocks are the same objects the lord holds.
    /// </summary>
    public DuelRegistar registar;
    public HeroGameLord lord;
    public HPBarManager bar1, bar2;
    public GameObject winPanel, losePanel;
    public UnlockNotificationSystem unlocks;

    /// <summary>An inactive object wakes only when activated, after its fields are set.</summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        var go = new GameObject(name);
        // The parent is set before SetActive and AddComponent because activeInHierarchy, which
        // decides whether Awake runs, depends on it. The local position stays zero, so the object
        // sits at the parent's position.
        go.transform.parent = parent;
        go.SetActive(active);
        return go.AddComponent<T>();
    }

    public static GameObject ShockWavePrefab()
    {
        // Made once per scene and handed to every hitter and weapon of both fighters as their
        // shockwave model.
        var wave = Add<ShockWave>("ShockWave");
        wave.enlargeSpeed = 0.1f;
        wave.spriteren = wave.gameObject.AddComponent<SpriteRenderer>();
        return Engine.Prefab(wave.gameObject);
    }

    /// <summary>
    /// The start event at 0.1 s of clip time carries pain as its float; the end event at 0.3 s
    /// carries none. The stub Animator sends both by name to every script on the fighter.
    /// </summary>
    static List<AnimationEvent> Clip(string start, float pain, string end) => new List<AnimationEvent>
    {
        new AnimationEvent { time = 0.1f, functionName = start, floatParameter = pain },
        new AnimationEvent { time = 0.3f, functionName = end },
    };

    static HeroHitter Hitter(string name, HeroControl hero, Vector3 at, GameObject shockWave)
    {
        // A child of the fighter at a local offset, so it moves and mirrors with the fighter's
        // transform.
        var hitter = Add<HeroHitter>(name, hero.transform);
        hitter.transform.localPosition = at;
        hitter.self = hero.gameObject;
        // The hitter holds the fighter's own HeroStats object, not a copy, and Instantiate remaps
        // the reference to each clone's stats.
        hitter.stats = hero.stats;
        hitter.damageMultiplier = 1;
        hitter.forceMultiplier = 1;
        hitter.shockwaveModel = shockWave;
        hitter.trail = hitter.gameObject.AddComponent<TrailRenderer>();
        var collider = hitter.gameObject.AddComponent<BoxCollider2D>();
        collider.isTrigger = true;
        // A 1.2 by 0.5 trigger box.
        collider.size = new Vector2(1.2f, 0.5f);
        return hitter;
    }

    /// <summary>A fighter facing left at scale 1; a negative x scale faces it right.</summary>
    public static GameObject FighterPrefab(string name, Color color, GameObject shockWave)
    {
        var hero = Add<HeroControl>(name);
        GameObject go = hero.gameObject;
        go.layer = HeroLayer;
        // A single HeroStats object serves the fighter and its four hitters. It must be set before
        // Hitter is called, because Hitter reads hero.stats.
        HeroStats stats = hero.stats = go.AddComponent<HeroStats>();
        stats.fighterName = name;
        stats.colorTheme = color;
        // The head sprite takes the fighter's name, as in "BlazeHead".
        stats.targetHead = Add<SpriteRenderer>("Head", go.transform);
        stats.targetHead.sprite = new Sprite { name = name + "Head" };
        stats.maxHp = 100;
        stats.hpRegen = 0.5f;
        stats.attack = 8;
        stats.defense = 1;
        stats.force = 15;
        stats.speed = 4;
        stats.acceleration = 5;
        stats.jumpForce = 3;
        stats.animSpeed = 1;
        stats.stunEndurance = 0.5f;
        stats.painEndurance = 0.2f;
        stats.shieldBonus = 5;
        stats.shieldEnduranceBonus = 1;
        stats.skill = 30;
        stats.soundManager = go.AddComponent<HeroSound>();
        stats.soundManager.attackSource = go.AddComponent<AudioSource>();
        stats.soundManager.hitSource = go.AddComponent<AudioSource>();
        stats.soundManager.hitSounds.Add(new AudioClip { name = "punch" });
        stats.soundManager.shieldHitSounds.Add(new AudioClip { name = "block" });

        hero.anim = go.AddComponent<Animator>();
        // The keys are trigger names. Hand attacks send pain 1 and foot attacks send 1.5.
        hero.anim.clips["hitUp"] = Clip("ActivateHand1", 1, "DeactivateHand1");
        hero.anim.clips["hitLeft"] = Clip("ActivateHand2", 1, "DeactivateHand2");
        hero.anim.clips["hitDown"] = Clip("ActivateFoot1", 1.5f, "DeactivateFoot1");
        hero.anim.clips["hitRight"] = Clip("ActivateFoot2", 1.5f, "DeactivateFoot2");
        // The skill clip sends only Throw, at 0.2 s, with a float of 0.
        hero.anim.clips["skill"] = new List<AnimationEvent> { new AnimationEvent { time = 0.2f, functionName = "Throw" } };
        hero.body = go.AddComponent<Rigidbody2D>();
        hero.body.mass = 3;
        hero.body.gravityScale = 3;
        hero.body.drag = 3;
        // A 1 by 2 box. Centred at the spawn height of 1.5, its bottom is at 0.5, above the
        // ground's top at 0.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        go.AddComponent<GroundDetector>().controller = hero;
        hero.targets = 1 << HeroLayer;
        hero.detectionRange = 20;
        hero.isDespawn = true;

        // A negative x puts the hitters in front of a fighter facing left. A fighter's transform
        // scales the offset, so a fighter at x 4 with x scale -1 has Hand1 at 4 + 1.9 = 5.9.
        hero.hand1 = Hitter("Hand1", hero, new Vector3(-1.9f, 0.5f), shockWave);
        hero.hand2 = Hitter("Hand2", hero, new Vector3(-1.9f, 0.2f), shockWave);
        hero.foot1 = Hitter("Foot1", hero, new Vector3(-2.1f, -0.6f), shockWave);
        hero.foot2 = Hitter("Foot2", hero, new Vector3(-2.1f, -0.8f), shockWave);
        hero.shieldOn = new GameObject("ShieldOn");
        hero.shieldOff = new GameObject("ShieldOff");
        hero.stunStars = new GameObject("StunStars");
        // One chained assignment parents all three marker objects to the fighter.
        hero.shieldOn.transform.parent = hero.shieldOff.transform.parent = hero.stunStars.transform.parent = go.transform;
        // Only the stun stars start hidden; ShieldOn and ShieldOff are both left active.
        hero.stunStars.SetActive(false);

        var weapon = Add<Projectile>("Weapon", go.transform);
        weapon.transform.localPosition = new Vector3(-0.8f, 0.5f);
        weapon.thrower = go;
        weapon.attack = 15;
        weapon.force = 10;
        weapon.painIndex = 2;
        weapon.lockTime = 1.5f;
        weapon.throwPower = 8;
        weapon.rotation = 90;
        weapon.timeDespawn = 0.5f;
        weapon.shockwaveModel = shockWave;
        weapon.trail = weapon.gameObject.AddComponent<TrailRenderer>();
        weapon.gameObject.AddComponent<SpriteRenderer>();
        weapon.body = weapon.gameObject.AddComponent<Rigidbody2D>();
        // The weapon's body starts unsimulated and without gravity.
        weapon.body.simulated = false;
        weapon.body.gravityScale = 0;
        weapon.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        // Deactivated so each fighter carries a hidden template. projectileModel points at it, and
        // Instantiate of the fighter remaps that reference to the clone's own weapon.
        weapon.gameObject.SetActive(false);
        hero.projectileModel = weapon.gameObject;

        HeroAI ai = go.AddComponent<HeroAI>();
        ai.controller = hero;
        ai.attackRange = 1;
        ai.duckTendency = 100;
        ai.jumpTendency = 100;
        // Takes the fighter out of the world along with its head, hitters, weapon and markers, so
        // only its clones get Start and Update.
        return Engine.Prefab(go);
    }

    public static HPBarManager Bar(string name)
    {
        // Unlike a fighter, a bar is not a prefab and stays in the world. Program reads
        // heroName.text and the x scale of greenBar and yellowBar.
        var bar = Add<HPBarManager>(name);
        bar.delayedRefresh = true;
        bar.heroName = Add<Text>("Name", bar.transform);
        bar.head = Add<Image>("Head", bar.transform);
        bar.greenBar = Add<Image>("Hp", bar.transform);
        bar.yellowBar = Add<Image>("Skill", bar.transform);
        bar.combo = new GameObject("Combo");
        bar.combo.transform.parent = bar.transform;
        bar.comboNumber = Add<Text>("Number", bar.combo.transform);
        return bar;
    }

    static GameObject Panel(string name)
    {
        // Panels start inactive. Program runs frames until the win or the lose panel turns active.
        var panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>The game lord with its controls, panels, level manager, ads and unlock notice.</summary>
    public static HeroGameLord GameLord()
    {
        var lord = Add<HeroGameLord>("GameLord");
        var joystick = Add<JoystickController>("Controls");
        // The lord gets only the transform of the controls; the constructor reads the
        // JoystickController back from it for the registar.
        lord.controls = joystick.transform;
        // The joystick's container is its own object.
        joystick.joystickContainer = joystick.gameObject;
        joystick.joystick = new GameObject("Knob");
        joystick.skillButton = new GameObject("SkillButton");
        lord.winGame = Panel("WinPanel");
        lord.loseGame = Panel("LosePanel");
        lord.levelManager = Add<LevelManager>("LevelManager");
        lord.adsManager = Add<AdsManager>("AdsManager");
        lord.adsManager.bannerAdUnitId = "banner";
        lord.adsManager.interstitialAdUnitId = "interstitial";
        lord.adsManager.rewarededAdUnitId = "video";
        UnlockNotificationSystem unlocks = lord.unlockSystem = Add<UnlockNotificationSystem>("UnlockNotification");
        unlocks.panel = Panel("UnlockPanel");
        unlocks.itemName = Add<Text>("ItemName", unlocks.panel.transform);
        unlocks.itemIcon = Add<Image>("ItemIcon", unlocks.panel.transform);
        // Opens the Frost item once the superheroKills preference reaches 1. CheckUnlocked reports
        // this as true only the first time.
        unlocks.unlockers.Add(new Unlocker { itemName = "Frost", charName = "hero", unlockId = 1, targetData = "superheroKills", minimum = 1 });
        return lord;
    }

    /// <summary>The scene's objects in the order the engine starts them.</summary>
    public DuelScene(bool ai1 = true)
    {
        // One shockwave prefab is shared by both fighters.
        GameObject wave = ShockWavePrefab();
        // A 60 by 1 box centred at y -0.5, so its top is at y 0 and it spans x -30 to 30, well
        // past both spawns at x -4 and 4.
        var ground = Add<BoxCollider2D>("Ground");
        ground.transform.position = new Vector3(0, -0.5f);
        ground.size = new Vector2(60, 1);
        var spawn1 = new GameObject("Spawn1").transform;
        var spawn2 = new GameObject("Spawn2").transform;
        spawn1.position = new Vector3(-4, 1.5f);
        spawn2.position = new Vector3(4, 1.5f);

        registar = Add<DuelRegistar>("DuelRegistar");
        registar.isDuel = true;
        // The first fighter's AI follows the argument; the second's is always on.
        registar.AI1 = ai1;
        registar.AI2 = true;
        // Blaze is at index 0 and Frost at index 1, the numbers Program passes to SetPlayer and
        // SetEnemy.
        registar.fighters.Add(FighterPrefab("Blaze", new Color(1, 0.3f, 0), wave));
        registar.fighters.Add(FighterPrefab("Frost", new Color(0, 0.6f, 1), wave));
        registar.spawn1 = spawn1;
        registar.spawn2 = spawn2;
        registar.container = new GameObject("Container").transform;
        // The chained assignment gives the registar and the host the same bar objects.
        registar.bar1 = bar1 = Bar("Bar1");
        registar.bar2 = bar2 = Bar("Bar2");

        lord = registar.gameManager = GameLord();
        registar.joystick = lord.controls.GetComponent<JoystickController>();
        winPanel = lord.winGame;
        losePanel = lord.loseGame;
        unlocks = lord.unlockSystem;
        var cam = Add<Camera>("Camera");
        // One CameraFollow is shared by the lord and the registar.
        lord.cam = registar.camFollow = cam.gameObject.AddComponent<CameraFollow>();
    }
}
