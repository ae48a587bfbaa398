// The host's level scene (build indices 1-8), built in code with the real scripts and the values a Unity scene would hold.
using System.Collections.Generic;
using Invector;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Utility;

public static class LevelScene
{
    /// <summary>
    /// Set on each Build and never cleared, so after another scene loads they still point at the
    /// last level's objects, which Engine.LoadNow has marked destroyed.
    /// </summary>
    public static GameManager GM;
    public static CutSceneManager_New Cutscenes;
    public static UIController UI;
    public static GameObject Player;
    public static PlayerScript Hero;
    public static vTopDownController Motor;
    public static PlayerWeaponScript Weapon;
    public static SpecialAttackZoneScript Zone;
    public static TouchController Stick;
    public static GameObject PlayerCam;
    public static EnemyAI Enemy;
    public static MoneyScript Cash;
    public static Timer Clock;
    /// <summary>
    /// Made by BuildPrefabs; BuildPlayer hands BladePrefab to the weapon and BuildEnemy hands
    /// BloodPrefab to the enemy, so these must exist before either runs.
    /// </summary>
    public static GameObject BladePrefab, WebPrefab, BloodPrefab;

    // Levels 1-8: no intro cutscene (title, fade, tutorial).
    public static void Build()
    {
        Build(false);
    }

    // The same level with one intro cutscene (CutSceneManager_New.hasCutscene), music and minimap off until it ends.
    public static void BuildWithCutscene()
    {
        // Program.Register maps every level index to Build, so this variant runs only where a
        // scene table entry points at it.
        Build(true);
    }

    /// <summary>
    /// The order follows what each builder reads: BuildUI reads GM.lockpickCount; BuildPlayer reads
    /// UI.controls, Stick and BladePrefab; BuildEnemy reads GM and BloodPrefab. When run by
    /// Engine.LoadNow, components wake only after this builder returns, so every field set here is
    /// already in place when Awake and OnEnable run.
    /// </summary>
    static void Build(bool cutscene)
    {
        LayerMask.Add("IgnoreWallClipping", 8);
        // A 10-unit slab centred 5 below the origin has its top face at y = 0, where the
        // characters stand. It is solid, not a trigger, so ground raycasts and bodies stop on it.
        Box(Make("Ground"), new Vector3(0f, -5f, 0f), new Vector3(200f, 10f, 200f), false);
        BuildPrefabs();

        // The GameManager object, its audio and cameras.
        GameObject manager = Make("GameManager");
        GM = manager.AddComponent<GameManager>();
        Cutscenes = manager.AddComponent<CutSceneManager_New>();
        // The single enemy built below matches this count.
        GM.levelEnemies = 1;
        // BuildUI copies this into the lock-pick label, so it must be set before BuildUI runs.
        GM.lockpickCount = 1;
        GM.AudioManager = Make("AudioManager");
        // With a cutscene, both audio objects start inactive, and nothing on them wakes until they
        // are activated.
        GameObject music = Make("BGMusic", GM.AudioManager, !cutscene);
        music.AddComponent<AudioSource>().clip = Clip("BGMusic", 120f);
        music.AddComponent<TweenVolume>().enabled = false;
        Make("BGAudio", GM.AudioManager, !cutscene).AddComponent<AudioSource>().clip = Clip("Ambience", 60f);
        // A root object 50 units above the origin, not parented to the hero.
        GM.minimapCam = Make("MiniMapCamera", null, true, new Vector3(0f, 50f, 0f));
        GM.minimapCam.AddComponent<Camera>();
        // The minimap's GUIManager starts disabled while a cutscene is pending.
        GM.minimapCam.AddComponent<GUIManager>().enabled = !cutscene;
        // Starts inactive, so its Camera and SmoothFollow stay asleep until the object is
        // activated.
        GM.slowmoCamera = Make("SlowMotionCamera", null, false);
        GM.slowmoCamera.AddComponent<Camera>();
        GM.slowmoCamera.AddComponent<SmoothFollow>();

        BuildUI();
        GM.uicontroller = UI;
        BuildPlayer();
        GM.player = Player;
        // Eight units ahead of the hero on z, well inside the hero's 30 × 30 sight box (±15 units)
        // built in BuildPlayer.
        BuildEnemy(new Vector3(0f, 0f, 8f));

        // The intro cutscene (played only when hasCutscene is set).
        GameObject samaan = Make("CutScenes_Samaan");
        UI.CutSceneSamaan = samaan;
        // The only shot starts inactive, 5 right, 3 up and 5 back from the origin.
        GameObject shot = Make("CutScene1", samaan, false, new Vector3(5f, 3f, -5f));
        shot.AddComponent<Camera>();
        shot.AddComponent<AudioSource>().clip = Clip("CutSceneVoice", 4f);
        Cutscenes.hasCutscene = cutscene;
        Cutscenes.Intro_CutScenes = new[] { shot };
        // Both text objects hang under the canvas. The camera text is an inactive EasyTween panel;
        // the black text is a plain inactive object.
        Cutscenes.cutscenes_Texts_Cam = new[] { Panel("CutSceneText1", UI.gameObject) };
        Cutscenes.cutscenes_Texts_Black = new[] { Make("BlackText1", UI.gameObject, false) };
        // An empty array rather than null.
        Cutscenes.ActiveEnemies = new GameObject[0];

        // A cash pickup 3 m to the hero's right.
        GameObject cash = Make("Cash", null, true, new Vector3(3f, 0.5f, 0f));
        // A 1 × 1 × 1 trigger. With the hero's capsule radius of 0.4, contact starts once the
        // hero's centre passes x = 2.1 (3 − 0.5 − 0.4).
        Box(cash, Vector3.zero, Vector3.one, true);
        cash.AddComponent<MeshRenderer>();
        cash.AddComponent<AudioSource>().clip = Clip("CashPickup", 1f);
        Cash = cash.AddComponent<MoneyScript>();
        // Program expects the cash label to read "100" after the pickup, which matches this
        // amount.
        Cash.amount = 100f;

        // The level timer, shown as mm:ss in the in-game UI.
        Clock = Make("Timer").AddComponent<Timer>();
        // 300 s is five minutes, so the starting text agrees with Level_clockTime before the timer
        // first writes the label.
        Clock.TimerText = Label("TimerText", UI.InGameUI, "05:00");
        Clock.Level_clockTime = 300f;
        Clock.allowTimer = true;
    }

    // Prefab assets: the thrown blade, the web it leaves on an enemy, the blood of a hit.
    static void BuildPrefabs()
    {
        // Made before the blade because the blade's web field points at it.
        WebPrefab = Prefab("Web");
        WebPrefab.AddComponent<MeshRenderer>();
        WebPrefab.AddComponent<DisableMe>().enabled = false;

        BladePrefab = Prefab("Blade");
        // The thrown blade does not fall.
        BladePrefab.AddComponent<Rigidbody>().useGravity = false;
        // A thin 0.3 × 0.05 × 0.3 trigger box, so the blade overlaps what it meets instead of
        // colliding with it.
        Box(BladePrefab, Vector3.zero, new Vector3(0.3f, 0.05f, 0.3f), true);
        BladePrefab.AddComponent<MeshRenderer>();
        NinjaBlades blade = BladePrefab.AddComponent<NinjaBlades>();
        // Program throws up to five blades at the enemy and prints its health after each throw.
        blade.damageAmnt = 50;
        blade.web = WebPrefab;

        BloodPrefab = Prefab("Blood");
        BloodPrefab.AddComponent<ParticleSystem>();
    }

    // The canvas: in-game controls and texts, the level's panels, the fade and the loading screen.
    static void BuildUI()
    {
        // The canvas object carries both UIController and the AudioSource. The button sound is 0.2
        // s, which is 8,820 samples at 44.1 kHz.
        GameObject canvas = Make("UIController");
        UI = canvas.AddComponent<UIController>();
        canvas.AddComponent<AudioSource>();
        UI.buttonPress = Clip("ButtonPress", 0.2f);

        UI.InGameUI = Make("InGameUI", canvas);
        UI.controls = Make("Controls", UI.InGameUI);
        // This one TouchController is shared: BuildPlayer gives it to both BasicBehaviour and
        // FlyBehaviorExtended.
        Stick = Make("Joystick", UI.controls).AddComponent<TouchController>();
        UI.cash_text_UI = Label("CashText", UI.InGameUI, "0");
        // Reads GM, so Build must create it before calling BuildUI. With lockpickCount 1, the
        // label starts at "1".
        UI.lockPick_Count_UI = Label("LockPickCount", UI.InGameUI, GM.lockpickCount.ToString());
        UI.people_text_UI = Label("PeopleText", UI.InGameUI, "0");
        UI.EnterCarDoor_UI = UIButton("EnterCarDoor", UI.InGameUI, false);
        // The enter-car button is both inactive and non-interactable.
        UI.EnterCarDoor_UI.GetComponent<Button>().interactable = false;
        UI.ExitCarDoor_UI = UIButton("ExitCarDoor", UI.InGameUI, false);
        UI.LockPick_UI = UIButton("LockPick", UI.InGameUI, false);
        UI.blockedAreaText = Make("BlockedAreaText", UI.InGameUI, false);
        Label("Text", UI.blockedAreaText, "");

        // The parent is inactive, so SteerUI is inactive in the hierarchy even though it is active
        // itself. ButtonUI is inactive as well.
        UI.vehicleControls = Make("VehicleControls", canvas, false);
        UI.steerUI_Car = Make("SteerUI", UI.vehicleControls);
        UI.buttonUI_Car = Make("ButtonUI", UI.vehicleControls, false);

        // Panels opened by EasyTween start closed.
        UI.levelTitle = Panel("LevelTitle", canvas);
        UI.levelTitle.AddComponent<AudioSource>().clip = Clip("TitleSwoosh", 1f);
        // Engine.LoadNow sets Application.loadedLevel before calling the builder, so loading index
        // 1 makes this read "Level 1".
        UI.levelTitle.AddComponent<Text>().text = "Level " + Application.loadedLevel;
        UI.Tutorial_Intro_Panel = Panel("TutorialIntroPanel", canvas);
        UI.PausePanel = Panel("PausePanel", canvas);
        UI.LevelCompletePanel = Panel("LevelCompletePanel", canvas);
        UI.LevelFailedPanel = Panel("LevelFailedPanel", canvas);
        UI.LevelEnd_Panel = Make("LevelEndPanel", canvas, false);
        // The fade starts open (black): the intro's first fade call reveals the level.
        UI.FadePanel = Panel("FadePanel", canvas);
        // Panel left it inactive. Activating it here is what makes the level start behind black,
        // unlike the other panels.
        UI.FadePanel.SetActive(true);
        UI.FadePanel.AddComponent<Image>().color = new Color(0f, 0f, 0f);
        UI.unityad = Make("UnityAd", canvas, false);

        UI.loading = Make("Loading", canvas, false);
        hintLoading hints = Make("hints", UI.loading).AddComponent<hintLoading>();
        hints.hints = new[] { "Blades hit unaware enemies hardest.", "Sneak up behind an enemy for a knockout.", "Pick a car's lock to drive it." };
        hints.isLinear = true;
        // The label starts on the first of the three hints.
        hints.hint_text = Label("HintText", hints.gameObject, hints.hints[0]);
    }

    // The hero: Invector controller, combat, jetpack, and the zones and parts the scripts reach.
    static void BuildPlayer()
    {
        // Character tags the hero "Player", taking the tag from its name.
        Player = Character("Player", Vector3.zero);
        Motor = Player.AddComponent<vTopDownController>();
        Player.AddComponent<vMeleeManager>();
        // The hips child, 1 unit up, carries the katana and the gun, and it is what the orbit
        // camera follows.
        GameObject hips = Make("mixamorig:Hips", Player, true, new Vector3(0f, 1f, 0f));

        // Controls the hero's buttons toggle.
        GameObject controls = UI.controls;
        // The buttons live under UI.controls. Fire and the three melee buttons start inactive;
        // attack, special, crouch and switch start active.
        Hero = Player.AddComponent<PlayerScript>();
        Hero.Attack_Button = UIButton("AttackButton", controls);
        Hero.SpecialAttack_Button = UIButton("SpecialAttackButton", controls);
        Hero.CrouchButton = UIButton("CrouchButton", controls);
        Hero.FireButton = UIButton("FireButton", controls, false);
        Hero.MeleeButton1 = UIButton("MeleeButton1", controls, false);
        Hero.MeleeButton2 = UIButton("MeleeButton2", controls, false);
        Hero.MeleeButton3 = UIButton("MeleeButton3", controls, false);
        Hero.switchMelee = UIButton("SwitchMelee", controls);
        Hero.meleeAttackAudios = new[] { Clip("SwordSwing1", 0.5f), Clip("SwordSwing2", 0.5f) };
        Hero.swim_lineRenderer = Make("SwimLine", Player, false);

        // The sword carries the melee hitter; the gun its muzzle flash.
        Hero.MeleeWeaponMesh = Make("Katana", hips, false, new Vector3(0.3f, 0f, 0.6f));
        Box(Hero.MeleeWeaponMesh, Vector3.zero, new Vector3(0.2f, 0.2f, 1f), true);
        PlayerAttackCheck hitter = Hero.MeleeWeaponMesh.AddComponent<PlayerAttackCheck>();
        hitter.hittingObject = PlayerAttackCheck.HittingObject.specialMelee;
        hitter.ps = Hero;
        // The Enemy tag here matches the tag Character gives the enemy built in BuildEnemy.
        hitter.targetTags = new List<string> { "Enemy", "NPC" };
        Hero.GunMesh = Make("Gun", hips, false, new Vector3(0.3f, 0.2f, 0.4f));

        Weapon = Player.AddComponent<PlayerWeaponScript>();
        Hero.player_weapon = Weapon;
        // The gun's tag list adds Pedestrian to the katana's two tags.
        Weapon.enemyTags = new List<string> { "Enemy", "NPC", "Pedestrian" };
        Weapon.damage = 25;
        Weapon.fireSound = Clip("Shot", 0.3f);
        Weapon.muzzleFlash = Make("MuzzleFlash", Hero.GunMesh, false, new Vector3(0f, 0f, 0.3f));
        // HitMark is an inactive root object, not a child of the hero.
        Weapon.hitMark = Make("HitMark", null, false);
        // The weapon keeps the prefab asset itself, not a scene copy.
        Weapon.bladeMesh = BladePrefab;
        // At chest height 1.2, and 0.5 ahead of the hero's origin.
        Weapon.fireRaycastOrigin = Make("FireRaycastOrigin", Player, true, new Vector3(0f, 1.2f, 0.5f)).transform;

        // Trigger zones: special attack / pick-up reach in front, and the sight that wakes enemies.
        GameObject zone = Make("SpecialAttackZone", Player);
        // Uses Unity's built-in Ignore Raycast layer.
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        // Centred 1 ahead at chest height and 1.5 deep, so the box covers z from 0.25 to 1.75 in
        // front of the hero.
        Box(zone, new Vector3(0f, 1f, 1f), new Vector3(1.5f, 2f, 1.5f), true);
        Zone = zone.AddComponent<SpecialAttackZoneScript>();
        Zone.targetTags = new List<string> { "Enemy" };
        Zone.Special_button = Hero.SpecialAttack_Button.GetComponent<Button>();
        // The special-attack button starts non-interactable.
        Zone.Special_button.interactable = false;
        Zone.Action_button = UIButton("ActionButton", controls, false).GetComponent<Button>();
        Zone.Player_parent = Player;
        Hero.saz = Zone;
        GameObject sight = Make("EnemySight", Player);
        // A 30 × 4 × 30 box around the hero reaches 15 units to each side, so the enemy at z = 8
        // is inside it from the first frame.
        Box(sight, new Vector3(0f, 1f, 0f), new Vector3(30f, 4f, 30f), true);
        sight.AddComponent<enemyInSight>().playerscript = Hero;

        // The third-person camera (orbit camera for flight), set up before the jetpack reads it.
        PlayerCam = Make("PlayerCamera", null, true, new Vector3(0f, 2.7f, -3f));
        PlayerCam.AddComponent<Camera>().enabled = false;
        PlayerCam.AddComponent<AudioListener>();
        // Each frame, v3rdPersonCamera's LateUpdate moves the camera to orbit the Player
        // transform.
        PlayerCam.AddComponent<v3rdPersonCamera>().target = Player.transform;
        ThirdPersonOrbitCam orbit = PlayerCam.AddComponent<ThirdPersonOrbitCam>();
        // The orbit camera follows the hips, not the root, and starts disabled.
        orbit.player = hips.transform;
        orbit.enabled = false;
        PlayerCam.AddComponent<PlayerCamera>();
        GM.player_Cam = PlayerCam;

        // Jetpack flight and aiming (BasicBehaviour drives them).
        BasicBehaviour basic = Player.AddComponent<BasicBehaviour>();
        basic.playerCamera = PlayerCam.transform;
        basic.joystick = Stick;
        FlyBehaviour fly = Player.AddComponent<FlyBehaviour>();
        // Placed 1.2 up and 0.3 behind; like the music, it gets a disabled TweenVolume.
        fly.ThrusterAudio = Make("Thruster", Player, true, new Vector3(0f, 1.2f, -0.3f));
        fly.ThrusterAudio.AddComponent<AudioSource>().clip = Clip("Thruster", 2f);
        fly.ThrusterAudio.AddComponent<TweenVolume>().enabled = false;
        // A single afterburner particle system, parented under the thruster object.
        fly.AfterBurners = new[] { Make("AfterBurner", fly.ThrusterAudio).AddComponent<ParticleSystem>() };
        Player.AddComponent<AimBehaviour>().crosshair = new Texture2D(32, 32);
        FlyBehaviorExtended flyHelper = Player.AddComponent<FlyBehaviorExtended>();
        flyHelper.TC = Stick;
        flyHelper.FlyButton = UIButton("FlyButton", controls);
        flyHelper.FlyButton.AddComponent<ButtonHandler>().Name = "Fly";
        // Placed 1.8 up and 0.3 ahead, near the top of the capsule.
        flyHelper.TopRayCast = Make("TopRayCast", Player, true, new Vector3(0f, 1.8f, 0.3f));
    }

    // A melee enemy facing the hero, awake, with the parts EnemyAI and the blades reach.
    static void BuildEnemy(Vector3 position)
    {
        GameObject go = Character("Enemy", position);
        // A yaw of 180 turns the enemy to face −z, back toward the hero at the origin.
        go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
        agent.speed = 3f;
        // The agent moves at 3 and stops 1.2 short of its destination.
        agent.stoppingDistance = 1.2f;
        go.AddComponent<AICharacterControl>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<HealthManager>();
        GameObject hips = Make("mixamorig:Hips", go, true, new Vector3(0f, 1f, 0f));
        Make("EnemyVision", go);
        Make("radarSprite", go, true, new Vector3(0f, 3f, 0f)).AddComponent<SpriteRenderer>();

        Enemy = go.AddComponent<EnemyAI>();
        // Needs GM, which is why Build calls BuildEnemy after creating the GameManager.
        Enemy.gameManager = GM;
        Enemy.bloodParticle = BloodPrefab;
        Enemy.getHitAudio = new[] { Clip("EnemyHurt", 0.5f) };
        // The right forearm sits under the enemy's hips, with a 0.5-long trigger box and a
        // HitCheck set to damage 10.
        Enemy.forearm = Make("mixamorig:RightForeArm", hips, true, new Vector3(0.25f, 0.3f, 0.3f));
        Box(Enemy.forearm, Vector3.zero, new Vector3(0.15f, 0.15f, 0.5f), true);
        Enemy.forearm.AddComponent<HitCheck>().damage = 10;
    }

    // A body tagged by its name: Rigidbody, capsule, Animator and AudioSource, as the hero and the enemy have.
    static GameObject Character(string name, Vector3 position)
    {
        GameObject go = Make(name, null, true, position);
        // The tag is the object's name, so the "Player" and "Enemy" tags that target lists match
        // come from here.
        go.tag = name;
        go.AddComponent<Rigidbody>();
        CapsuleCollider body = go.AddComponent<CapsuleCollider>();
        // Centred 1 up with radius 0.4, so the body stands on y = 0 and is 0.8 wide.
        body.center = new Vector3(0f, 1f, 0f);
        body.radius = 0.4f;
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        return go;
    }

    /// <summary>
    /// The parent is set before the local position and rotation, so the position is relative to the
    /// parent; with a null parent it is a world position. SetActive runs last, after everything is
    /// in place.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, Vector3 position = default(Vector3))
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(active);
        return go;
    }

    // Made a prefab before any component is added, so its components never wake.
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        Engine.Prefab(go);
        return go;
    }

    static GameObject Panel(string name, GameObject parent)
    {
        GameObject go = Make(name, parent, false);
        go.AddComponent<EasyTween>();
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject UIButton(string name, GameObject parent, bool active = true)
    {
        // Every UIButton carries both Button and Image; callers that need the Button fetch it with
        // GetComponent.
        GameObject go = Make(name, parent, active);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// Each call adds another BoxCollider, so calling it twice on one object gives two colliders.
    /// </summary>
    static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
    }

    static AudioClip Clip(string name, float seconds)
    {
        // The sample count is seconds × 44,100, one channel, not streamed. For example, the 120 s
        // music gives 5,292,000 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }
}
