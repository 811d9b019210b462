// The host's builder for the battle scenes (DaSheng, TigerPioneer, Train): the stage, the player
// and the boss with their body parts and animator controllers, the battle canvas, and the
// Inspector's event wiring done in code.
using System.Linq;
using Cinemachine;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Make;

/// <summary>
/// Builds one battle scene in code. Register hands World a builder for each scene name, and Build
/// makes every object and wires its references and events.
/// </summary>
public static class BattleScene
{
    public enum Variant { DaSheng, TigerPioneer, Train }
    /// <summary>
    /// GroundLayer 6 holds every solid and gives the ground checks their mask, 1 &lt;&lt; 6 = 64.
    /// FeetLayer 7 holds only the bodies' feet boxes.
    /// </summary>
    public const int GroundLayer = 6, FeetLayer = 7;

    public static void Register()
    {
        // The project's layer collision matrix: the feet meet the ground alone.
        Physics2D.IgnoreLayerCollision(FeetLayer, 0);
        // Ignoring feet against feet keeps the player's and the boss's feet boxes from colliding
        // with each other.
        Physics2D.IgnoreLayerCollision(FeetLayer, FeetLayer);
        // Each name maps to a lambda, so a scene's objects are made only when World runs that
        // builder.
        World.RegisterScene("DaSheng", () => Build(Variant.DaSheng));
        World.RegisterScene("TigerPioneer", () => Build(Variant.TigerPioneer));
        World.RegisterScene("Train", () => Build(Variant.Train));
    }

    /// <summary>
    /// Every solid, walls included, sits on the ground layer, so all of them fall within the ground
    /// checks' mask. Outside is a trigger, and CameraBounce's collider starts disabled.
    /// </summary>
    static void Solid(string name, Vector3 at, Vector2 size, bool enabled = true, string tag = "Untagged", bool trigger = false)
    {
        var go = Obj(name);
        go.transform.position = at;
        go.layer = GroundLayer;
        go.tag = tag;
        go.Add<BoxCollider2D>(b => { b.size = size; b.isTrigger = trigger; b.enabled = enabled; });
    }

    /// <summary>A body: rigidbody with gravity, its box with the feet at the position, the feet's own
    /// box that stays on and holds it on the ground, the animator, ground checks, health data, pushes,
    /// fades and the stone tint, a sprite and a weapon sprite.</summary>
    static GameObject Body(string name, string tag, float x, Vector2 size, RuntimeAnimatorController controller, bool tiger = false)
    {
        // Bodies start at y 0, which is the top of the Ground solid that Build centres at −10 with
        // a height of 20.
        var go = Obj(name);
        go.tag = tag;
        go.transform.position = new Vector3(x, 0);
        go.Add<Rigidbody2D>(r => r.gravityScale = 30);
        // Offsetting the box by half its height puts its bottom at the position: the player's 12
        // by 30 box gets offset (0, 15) and spans y 0 to 30.
        go.Add<BoxCollider2D>(b => { b.size = size; b.offset = new Vector2(0, size.y / 2); });
        var feet = Obj("Feet", go.transform);
        feet.layer = FeetLayer;
        // The feet box matches the body's width, is 2 high, spans y 0 to 2 and is the only box of
        // the body on FeetLayer.
        feet.Add<BoxCollider2D>(b => { b.size = new Vector2(size.x, 2); b.offset = new Vector2(0, 1); });
        go.Add<Animator>().runtimeAnimatorController = controller;
        go.Add<PhysicsCheck>(p =>
        {
            p.bottomOffset = Vector2.zero;
            // The side checks sit one unit past each edge at mid height: for the player, (−7, 15)
            // and (7, 15), each with radius 1.5.
            p.leftOffset = new Vector2(-size.x / 2 - 1, size.y / 2);
            p.rightOffset = new Vector2(size.x / 2 + 1, size.y / 2);
            p.checkRadius = 1.5f;
            p.groundLayer = 1 << GroundLayer;
        });
        Obj("Sprite", go.transform).Add<SpriteRenderer>();
        var weapon = Obj("Weapon", go.transform).Add<SpriteRenderer>();
        weapon.sharedMaterial = new Material(Shader.Find("Weapon"));
        (tiger ? go.Add<TigerPioneerForceManager>() : go.Add<ForceManager>()).Set(f => { f.force1 = 20; f.force2 = 40; f.force3 = 60; f.force4 = 80; });
        go.Add<AlphaController>(a => { a.fadeDuration = 0.2f; a.RestoreFadeDuration = 0.5f; a.minAlpha = 0.3f; });
        go.Add<SolidStone>();
        return go;
    }

    /// <summary>
    /// Runs the setup and returns the same component, so a component chosen by a conditional Add
    /// can be configured and still used further along the chain.
    /// </summary>
    static T Set<T>(this T c, System.Action<T> set) { set(c); return c; }

    /// <summary>
    /// Current health and guard start at their maximums. Every health change is forwarded to the
    /// shared dataEvent, which the low-health vignette and UIManager also hold.
    /// </summary>
    static Data Health(GameObject go, float maxHealth, float guard, float invulnerable, float lightInvulnerable) => go.Add<Data>(d =>
    {
        d.newGameEvent = Assets.newGameEvent;
        d.maxHealth = d.currentHealth = maxHealth;
        d.guard = d.currentGuard = guard;
        d.invulnerableDuration = invulnerable;
        d.lightInvulnerableDuration = lightInvulnerable;
        d.frozeDuration = 3;
        d.globelParryTime = 5;
        d.OnHealthChange.AddListener(Assets.dataEvent.OnHealthChange);
    });

    /// <summary>An inactive child box that the clips switch on; the spell, parry and dodge boxes sit
    /// above the floor, so only bodies and swings reach them.</summary>
    static GameObject Box(GameObject owner, string name, string tag, Vector2 offset, Vector2 size)
    {
        // The box is created inactive, so it touches nothing until something activates it; its
        // collider is a trigger.
        var go = Obj(name, owner.transform, active: false);
        go.tag = tag;
        go.Add<BoxCollider2D>(b => { b.isTrigger = true; b.offset = offset; b.size = size; });
        return go;
    }

    static Attack Hitbox(GameObject owner, string name, string tag, int damage, Vector2 offset, Vector2 size, bool strong = false)
    {
        var go = Box(owner, name, tag, offset, size);
        var attack = go.Add<Attack>(a => a.Damage = damage);
        // Strong boxes get a StrongAttack holding the camera shake event. Only the player's
        // SlashAttack and HeavyAttack and the boss's two heavy states are strong.
        if (strong) go.Add<StrongAttack>().cameraShakeEvent = Assets.cameraShakeEvent;
        return attack;
    }

    /// <summary>A touch area of the battle or panel layout at a screen point, with its events wired.</summary>
    static T Touch<T>(string name, Transform parent, float x, float y, UnityAction down, UnityAction held = null, UnityAction up = null) where T : Component
    {
        // Reuses a child of that name when one exists, so the pause and guide panel Buttons made
        // earlier get their touch areas on the same objects. The position and the 120 by 100 size
        // are set either way.
        var go = parent.Find(name)?.gameObject ?? Obj(name, parent, ui: true);
        go.transform.position = new Vector3(x, y);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 100);
        var area = go.Add<T>();
        // Through dynamic, the event fields are found by name at run time. T must have touchEvent,
        // performEvent and canceltouchEvent that accept a UnityAction, or the binder throws here
        // instead of the compiler rejecting it.
        dynamic events = area;
        events.touchEvent.AddListener(down);
        // held and up are optional: the walk and run areas pass both, while the action and panel
        // areas pass only down.
        if (held != null) events.performEvent.AddListener(held);
        if (up != null) events.canceltouchEvent.AddListener(up);
        return area;
    }

    static T Light<T>(GameObject owner, string name) where T : Component
    {
        // Each light gets its own child object, with a Light2D beside the component T.
        var go = Obj(name, owner.transform);
        go.Add<Light2D>();
        return go.Add<T>();
    }

    public static void Build(Variant variant)
    {
        // The order matters. The player and the boss exist before the cross references and the
        // canvas, and all event wiring comes last because it needs components from both bodies and
        // from the UI.
        bool tiger = variant == Variant.TigerPioneer;
        // The ground spans y −20 to 0 and x −320 to 320, the walls' inner faces sit at x ±300, and
        // Outside lies far below.
        Solid("Ground", new Vector3(0, -10), new Vector2(640, 20));
        Solid("LeftWall", new Vector3(-310, 120), new Vector2(20, 240));
        Solid("RightWall", new Vector3(310, 120), new Vector2(20, 240));
        Solid("Outside", new Vector3(0, -300), new Vector2(4000, 100), tag: "Outside", trigger: true);
        Solid("CameraBounce", new Vector3(0, 120), new Vector2(600, 300), enabled: false, tag: "Bounce");
        var music = Obj("AudioManager");
        var audioManager = music.Add<AudioManager>(m =>
        {
            m.PlayerFXEvent = Assets.playerFXEvent;
            m.EnemyFXEvent = Assets.enemyFXEvent;
            m.UIFXEvent = Assets.uiFXEvent;
            m.BGMEvent = Assets.bgmEvent;
            m.volumeEvent = Assets.volumeEvent;
            m.pauseEvent = Assets.pauseEvent;
            m.syncVolumeEvent = Assets.syncVolumeEvent;
            // Only the BGM source is given a clip, a blank 90-second placeholder from Assets.Clip;
            // the three effect sources start without one.
            m.BGMSource = Source("BGMSource", music.transform, Assets.Clip("bgm", 90));
            m.PlayerFXSource = Source("PlayerFXSource", music.transform);
            m.EnemyFXSource = Source("EnemyFXSource", music.transform);
            m.UIFXSource = Source("UIFXSource", music.transform);
            m.mixer = Assets.mixer;
        });
        var record = Assets.combatRecord;

        // ---------------- the player ----------------
        var player = Body("Player", "Player", -60, new Vector2(12, 30), Animators.Player());
        // The player gets 500 health and 60 guard, against 1000 and 20 for the boss. The last two
        // values are the invulnerable and light-invulnerable durations.
        var data = Health(player, 500, 60, 0.3f, 0.2f);
        var anim = player.Add<PlayerAnimation>();
        var audio = player.Add<PlayerAudio>(a => { a.enemyAudioEvent = Assets.enemyFXEvent; a.playerAudioEvent = Assets.playerFXEvent; a.uiAudioEvent = Assets.uiFXEvent; }).Clips();
        var character = player.Add<Character>();
        // Each hitbox name must match a Show or Swing name in Animators.Player, since the
        // controller refers to boxes by name. The tag is set per box, so boxes of the same kind
        // can carry different tags.
        var light = Hitbox(player, "LightAttack", "lightAttack", 10, new Vector2(20, 15), new Vector2(26, 24));
        var normalSlash = Hitbox(player, "NormalSlashAttack", "Untagged", 20, new Vector2(24, 15), new Vector2(34, 30));
        Hitbox(player, "SlashAttack", "heavyAttack", 40, new Vector2(26, 15), new Vector2(40, 34), strong: true);
        var stand = Hitbox(player, "StandAttack", "Untagged", 20, new Vector2(24, 20), new Vector2(34, 40));
        var jab = Hitbox(player, "JabAttack", "Untagged", 20, new Vector2(30, 15), new Vector2(46, 14));
        Hitbox(player, "HeavyAttack", "heavyAttack", 40, new Vector2(22, 10), new Vector2(40, 40), strong: true);
        var downAtk = Hitbox(player, "DownAtk", "Untagged", 15, new Vector2(12, 0), new Vector2(30, 30));
        Hitbox(player, "DownKick", "downKick", 10, new Vector2(10, -4), new Vector2(24, 24));
        Hitbox(player, "GuardAttack", "Untagged", 25, new Vector2(24, 15), new Vector2(36, 30));
        // The parry, dodge, ding and stone boxes carry no Attack; each gets only its Parry,
        // PerfectDodge or Spell component.
        Box(player, "ParryBox", "parry", new Vector2(16, 16), new Vector2(20, 30)).Add<Parry>();
        Box(player, "PerfectDodgeBox", "Untagged", new Vector2(0, 21), new Vector2(30, 40)).Add<PerfectDodge>();
        Box(player, "DingBox", "ding", new Vector2(40, 21), new Vector2(60, 40)).Add<Spell>();
        Box(player, "StoneBox", "solidStone", new Vector2(0, 18), new Vector2(18, 34)).Add<Spell>();
        var multi = Light<MultiAttack>(player, "MultiAttackLight");
        var multi2 = Light<MultiAttack2>(player, "MultiAttackLight2");
        // The parry light's lightTip is a Light2D on the ParryLight object itself.
        var parryLight = Obj("ParryLight", player.transform).Add<ParryLight>();
        parryLight.lightTip = parryLight.gameObject.Add<Light2D>();
        // The multiplier holds four of the player's hitboxes. The two strong boxes and the
        // LightAttack, DownKick and GuardAttack boxes are not given to it.
        player.Add<PlayerDamageMultiplier>(m => { m.normalSlashAttack = normalSlash; m.standAttack = stand; m.jabAttack = jab; m.downATK = downAtk; });
        // Weapon is the child that Body created; both WeaponShadow visuals and
        // WeaponEffectController receive that same renderer.
        var weapon = player.transform.Find("Weapon").GetComponent<SpriteRenderer>();
        player.Add<WeaponShadow>(w => { w.weaponBone = weapon.transform; w.weaponVisual = weapon; w.HeavyWeaponVisual = weapon; });
        player.Add<WeaponEffectController>(w => w.weaponSprite = weapon);

        // ---------------- the boss ----------------
        var boss = Body(tiger ? "TigerPioneer" : "DaSheng", "Enemy", 60, new Vector2(16, 40), Animators.Boss(tiger), tiger);
        var bossData = Health(boss, 1000, 20, 0.3f, 0.1f);
        var enemyAudio = (tiger ? boss.Add<TigerPioneerAudio>() : boss.Add<EnemyAudio>()).Set(a =>
        {
            a.enemyAudioEvent = Assets.enemyFXEvent; a.playerAudioEvent = Assets.playerFXEvent; a.uiAudioEvent = Assets.uiFXEvent;
        }).Clips();
        // The first commit holds no other AI, and no other difficulty hook, for the tiger.
        var enemy = boss.Add<WuKong2>(w =>
        {
            (w.walkSpeed, w.runSpeed, w.hurtForce, w.evadeForce, w.appelForce) = (30, 70, 30, 40, 40);
            w.cameraShakeEvent = Assets.cameraShakeEvent;
            w.toughLevel = Assets.daShengToughLevel;
            // The speeds, forces and difficulty asset above are the same for both variants, and
            // comboSteps is Assets' one array, not a copy.
            w.comboSteps = Assets.comboSteps;
        });
        boss.Add<EnemyAnimation>();
        // One hitbox is made per attack and guard state, named as the state so the controller's
        // Show finds it. All deal 30, and only heavyAttack2 and heavyAttack3 are strong.
        foreach (var s in new[] { "slash", "stand", "jab", "heavyAttack2", "heavyAttack3", "normalSlash", "slashGuard1", "slashGuard2", "standGuard1", "standGuard2", "jabGuard2" })
            Hitbox(boss, s, "Untagged", 30, new Vector2(30, 20), new Vector2(50, 36), strong: s.StartsWith("heavy"));
        Box(boss, "ParryBox", "parry", new Vector2(20, 21), new Vector2(24, 40)).Add<Parry>();
        Box(boss, "StoneBox", "solidStone", new Vector2(0, 23), new Vector2(22, 44)).Add<Spell>();
        var bossLight = Light<MultiAttack>(boss, "BossMultiAttackLight");
        // The boss's multiAttackEffect lights its own MultiAttack, separate from the player's two
        // lights.
        enemy.multiAttackEffect.AddListener(bossLight.SetupLight);
        var bladePoint = Obj("BladePoint", boss.transform).transform;
        // BladePoint sits 20 right and 20 up from the boss, in the boss's local space.
        bladePoint.localPosition = new Vector3(20, 20);
        // The three BladeQi objects are made with World.BuildingPrefab set, and the flag is
        // cleared right after so later Obj calls run with it off.
        World.BuildingPrefab = true;
        BladeQi Blade(int i) { var b = Obj("BladeQi" + i).Add<BladeQi>(); b.gameObject.Add<SpriteRenderer>(); return b; }
        var (blade1, blade2, blade3) = (Blade(1), Blade(2), Blade(3));
        World.BuildingPrefab = false;
        boss.Add<EffectManager>(e => { e.blade1 = blade1; e.blade2 = blade2; e.blade3 = blade3; e.bladePoint = bladePoint; });

        // Character's parts are assigned from the player's own components, and its target is the
        // boss.
        character.rb = player.GetComponent<Rigidbody2D>();
        character.physicsCheck = player.GetComponent<PhysicsCheck>();
        character.playerAnimation = anim;
        character.data = data;
        character.boxColl = player.GetComponent<BoxCollider2D>();
        character.target = boss.transform;
        (character.walkSpeed, character.moveFrontSpeed, character.moveBackSpeed, character.runSpeed) = (30, 50, 40, 80);
        (character.jumpForce, character.evadeForce, character.appelForce, character.hurtForce, character.healValue) = (110, 40, 40, 30, 150);
        character.canNormalAttackCombo = character.canCombo = true;
        // Each body's ForceManager targets the other body.
        player.GetComponent<ForceManager>().targetPos = boss.transform;
        boss.GetComponent<ForceManager>().targetPos = player.transform;
        enemy.target = player.transform;
        enemy.player = character;

        // ---------------- the canvas ----------------
        var canvas = Canvas("BattleCanvas").transform;
        var teleport = Teleport(canvas);
        var ui = Obj("UIManager", canvas).Add<UIManager>();
        // Only Train gets TrainingMode, which goes on the boss, and its buttons panel starts
        // inactive.
        if (variant == Variant.Train)
        {
            var buttons = Obj("TrainingButtons", canvas, active: false, ui: true);
            var training = boss.Add<TrainingMode>(t => t.TrainingBtn = buttons);
            boss.transform.localScale = new Vector3(-1, 1, 1); // the still boss faces the player
            // Each training button calls one TrainingMode method: slash, stand or jab training.
            Button("SlashTrainButton", buttons.transform, "劈", training.SlashTrain);
            Button("StandTrainButton", buttons.transform, "立", training.StandTrain);
            Button("JabTrainButton", buttons.transform, "戳", training.JabTrain);
        }
        var statBar = Obj("PlayerStatBar", canvas, ui: true).Add<PlayerStatBar>(p =>
        {
            p.healthImage = Image("PlayerHealth", p.transform);
            p.healthDelayImage = Image("PlayerHealthDelay", p.transform);
            p.healthDelayImageGreen = Image("PlayerHealthGreen", p.transform);
            p.drinkVolume = Image("DrinkVolume", p.transform);
            p.maxDrinkCount = 5;
        });
        var enemyBar = Obj("EnemyStatBar", canvas, ui: true).Add<EnemyStatBar>(e =>
        {
            e.healthImage = Image("EnemyHealth", e.transform);
            e.healthDelayImage = Image("EnemyHealthDelay", e.transform);
        });
        var fashu = Obj("FashuSkill", canvas, ui: true).Add<FashuSkill>(f =>
        {
            f.Mask1_Windows = Image("Mask1Windows", f.transform); f.Mask2_Windows = Image("Mask2Windows", f.transform);
            f.Mask1_Mobile = Image("Mask1Mobile", f.transform); f.Mask2_Mobile = Image("Mask2Mobile", f.transform);
            // The two spell cooldowns are 8 and 10, and each spell has one mask for the Windows
            // layout and one for the mobile layout.
            f.CoolDownDuration1 = 8; f.CoolDownDuration2 = 10;
        });
        // Character gets the same FashuSkill whose MaskAppear is later hooked to UIManager's
        // maskAppear.
        character.fashuSkill = fashu;

        World.BuildingPrefab = true;
        // Each ball's tag equals its name's suffix, such as slash or solidStone, and all five are
        // built while World.BuildingPrefab is on.
        GameObject Ball(string tag) { var b = Obj("Ball_" + tag, ui: true); b.tag = tag; b.Add<Image>(); return b; }
        var (slashBall, standBall, jabBall, dingBall, stoneBall) = (Ball("slash"), Ball("stand"), Ball("jab"), Ball("ding"), Ball("solidStone"));
        World.BuildingPrefab = false;
        T Spawner<T>(string name, float x) where T : MonoBehaviour
        {
            var go = Obj(name, canvas, ui: true);
            var point = Obj(name + "Point", go.transform, ui: true).transform;
            point.position = new Vector3(x, 100);
            // dynamic lets one function fill the identically named fields of Spawner and
            // SpawnerMobile; the cast back to T at the end restores the static type.
            dynamic s = go.Add<T>();
            s.chosenBallPrefab = Assets.chosenBallPrefab;
            // Every list ends with ding, then stone. With three staffs the list is slash, stand,
            // jab twice over, then ding and stone, 8 in all. With one staff it is two copies plus
            // four more from the length-1 branch, six in all, then ding and stone, again 8. A
            // two-staff call would give 6.
            GameObject[] Set(params GameObject[] staffs) => staffs.Concat(staffs).Concat(staffs.Length == 1 ? staffs.Concat(staffs).Concat(staffs).Concat(staffs) : staffs.Take(0)).Append(dingBall).Append(stoneBall).ToArray();
            s.childPrefabs1 = Set(slashBall, standBall, jabBall);
            s.childPrefabs2 = Set(slashBall);
            s.childPrefabs3 = Set(standBall);
            s.childPrefabs4 = Set(jabBall);
            s.character = character;
            s.spawnInterval = 3f;
            s.spawnPoint = point;
            return (T)s;
        }
        // The mobile spawner's point sits at x 1700 and the Windows one's at x 200, both at y 100.
        // Both spawners feed their returnEvent into Character.AttackManager.
        var spawnerMobile = Spawner<SpawnerMobile>("SpawnerMobile", 1700);
        var spawner = Spawner<Spawner>("SpawnerWin", 200);
        spawnerMobile.returnEvent.AddListener(character.AttackManager);
        spawner.returnEvent.AddListener(character.AttackManager);

        var winFont = Obj("BattleWinFont", canvas, ui: true).Add<BattleWinFont>(w =>
        {
            w.de = Image("De", w.transform); w.sheng = Image("Sheng", w.transform);
            w.information = Obj("WinInformation", w.transform, active: false, ui: true);
            w.information.Add<Image>();
            w.information.Add<UIFadeIn>().fadeDuration = 0.3f;
            w.bossName = Obj("WinBossName", w.transform, active: false, ui: true);
        });
        var lose = Obj("BattleLoseEffect", canvas, ui: true).Add<BattleLoseEffect>(l =>
        {
            // The lose effect fades over 1 and plays its sound through the UI effects event; its
            // fade panel starts fully transparent.
            l.fadeDuration = 1; l.audioEvent = Assets.uiFXEvent;
            Field(l, "fadePanel", Image("LoseFadePanel", l.transform, color: Color.clear));
            Field(l, "gameOverImage", Image("GameOverImage", l.transform));
        }).Clips();

        var pausePanel = Obj("PausePanel", canvas, active: false, ui: true);
        var guidePanel = Obj("GuidePanel", canvas, active: false, ui: true);
        // The win panel starts active, and the lose panel starts inactive with its CanvasGroup
        // alpha at 0. Both panels offer a button back to the menu through the same teleport.
        var gameOver = Obj("GameOver", canvas, ui: true).Add<GameOver>(g =>
        {
            g.duration = 3; g.fadeTime = 1;
            g.gameWinPanel = Obj("GameWinPanel", g.transform, ui: true);
            g.gameWinPanel.Add<CanvasGroup>();
            Button("ClosePanelButton", g.gameWinPanel.transform, "关闭", g.ClosePanel);
            Button("WinBackToMenuButton", g.gameWinPanel.transform, "返回", teleport.BackToMenu);
            g.gameOverPanel = Obj("GameOverPanel", g.transform, active: false, ui: true);
            g.gameOverCanvasGroup = g.gameOverPanel.Add<CanvasGroup>(c => c.alpha = 0);
            Button("LoseBackToMenuButton", g.gameOverPanel.transform, "返回", teleport.BackToMenu);
            g.record = Obj("Record", g.transform, active: false, ui: true);
            g.record.Add<Record>(r => { r.currentBossDifficulty = Text("RecordDifficulty", r.transform); r.timeSpeed = Text("RecordTime", r.transform); r.combatRecord = record; });
            g.battleData = Obj("BattleData", g.transform, ui: true).Add<BattleData>(b =>
            {
                b.combatRecord = record;
                // Called without arguments, GetFields returns only public fields. So every public
                // TMP_Text field of BattleData gets a text named BattleData_ plus the field name,
                // and a new field of that kind is filled with no change here.
                foreach (var f in typeof(BattleData).GetFields().Where(f => f.FieldType == typeof(TMP_Text)))
                    f.SetValue(b, Text("BattleData_" + f.Name, b.transform));
            });
        });
        var time = Obj("TimeManager", canvas, ui: true).Add<TimeManager>(t =>
        {
            t.speedText_1 = Text("SpeedText1", t.transform); t.speedText_2 = Text("SpeedText2", t.transform);
            t.panel_new = Obj("PanelNew", t.transform, active: false, ui: true); t.anim_new = Obj("AnimNew", t.transform, active: false, ui: true);
            t.combatRecord = record;
        });
        // The countdown images start disabled. BeginToFight starts both the player's game and the
        // battle timer, in that order.
        var prepare = Obj("PrepareToFight", canvas, ui: true).Add<PrepareToFight>(p =>
        {
            foreach (var n in new[] { "three", "two", "one", "fight", "backGround" })
                Field(p, n, Image("Count_" + n, p.transform, enabled: false));
            Field(p, "fadeDuration", 1f);
            p.pausePanel = pausePanel;
            p.UIAudioEvent = Assets.uiFXEvent; p.BGMAudioEvent = Assets.bgmEvent; p.BGM = Assets.Clip("BGM", 90);
            p.BeginToFight.AddListener(character.GameBegin);
            p.BeginToFight.AddListener(time.StartTimer);
        }).Clips();
        Obj("TouchStatus", canvas).Add<TouchStatus>(t => { t.uiManager = ui; t.pausePanel = pausePanel; t.gameOverPanel = gameOver.gameOverPanel; t.guidePanel = guidePanel; });
        var mobile = Obj("MobileUIController", canvas, ui: true).Add<MobileUIController>(m =>
        {
            m.operate_Btn = Obj("OperateButtons", m.transform, ui: true);
            m.mobileSkill_Btn = Obj("MobileSkillButtons", m.transform, ui: true);
            m.mobilejoyStick = Obj("JoyStick", m.transform, ui: true);
            m.mobile_setting = Obj("MobileSetting", m.transform, ui: true);
            m.mobile_fashu_Btn = Obj("MobileFashuButtons", m.transform, ui: true);
        });
        // The volume slider lives on the pause panel, centred at (960, 540), and every change of
        // its value raises volumeEvent.
        var volume = Obj("BattleVolumeSlider", pausePanel.transform, ui: true);
        volume.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 40);
        volume.transform.position = new Vector3(960, 540);
        var volumeSlider = volume.Add<Slider>();
        volumeSlider.onValueChanged.AddListener(Assets.volumeEvent.RaisedEvent);
        volume.Add<SliderTouchArea>();
        // These Buttons are found again by name in the touch section below, which adds touch areas
        // to the same objects.
        Button("ResumeButton", pausePanel.transform, "继续", ui.TogglePausePanel);
        Button("ViewGuideButton", pausePanel.transform, "指南", ui.ViewGuideWhenPause);
        Button("PauseBackToMenuButton", pausePanel.transform, "返回", teleport.BackToMenu);
        Button("TurnOffGuideButton", guidePanel.transform, "关闭", ui.TurnOffGuide);
        // The pause sound plays each time the pause panel is enabled.
        pausePanel.Add<AudioDefinition>(a => { a.audioEvent = Assets.uiFXEvent; a.audioClip = Assets.Clip("pause"); a.playOnEnable = true; });

        // The mobile layout: touch areas for moving, the moves, the spells, the skill balls' row and pause,
        // and the panels' buttons for fingers while a panel is open.
        var joy = mobile.mobilejoyStick.transform;
        // Down and held both call the same move, and lifting the finger calls CancelMove.
        Touch<TouchAreaController>("WalkLeftArea", joy, 150, 300, character.Walk_Left, character.Walk_Left, character.CancelMove);
        Touch<TouchAreaController>("WalkRightArea", joy, 300, 300, character.Walk_Right, character.Walk_Right, character.CancelMove);
        Touch<TouchAreaController>("RunLeftArea", joy, 150, 450, character.Run_Left, character.Run_Left, character.CancelMove);
        Touch<TouchAreaController>("RunRightArea", joy, 300, 450, character.Run_Right, character.Run_Right, character.CancelMove);
        var ops = mobile.operate_Btn.transform;
        // The action areas pass only down, so they have no held or release action.
        Touch<TouchAreaController>("AttackArea", ops, 1600, 300, character.NormalAttack);
        Touch<TouchAreaController>("JumpArea", ops, 1750, 300, character.Jump);
        Touch<TouchAreaController>("AppelArea", ops, 1600, 450, character.Appel);
        Touch<TouchAreaController>("EvadeArea", ops, 1750, 450, character.Evade);
        Touch<TouchAreaController>("DrinkArea", ops, 1450, 300, character.Drink);
        Touch<TouchAreaController>("Fashu1Area", mobile.mobile_fashu_Btn.transform, 1450, 450, character.Fashu1);
        Touch<TouchAreaController>("Fashu2Area", mobile.mobile_fashu_Btn.transform, 1450, 600, character.Fashu2);
        UnityAction[] skills = { character.One_Mobile, character.Two_Mobile, character.Three_Mobile, character.Four_Mobile, character.Five_Mobile,
                                 character.Six_Mobile, character.Seven_Mobile, character.Eight_Mobile, character.Nine_Mobile, character.Ten_Mobile };
        // Ten skill areas sit in one row at y 100: Skill1Area at x 1700, each next one 140 further
        // left, and Skill10Area at 1700 − 9 × 140 = 440.
        for (int i = 0; i < skills.Length; i++)
            Touch<TouchAreaController>($"Skill{i + 1}Area", mobile.mobileSkill_Btn.transform, 1700 - 140 * i, 100, skills[i]);
        Touch<TouchAreaController>("PauseArea", mobile.mobile_setting.transform, 1850, 1000, ui.TogglePausePanel);
        // These calls reuse the panel Buttons by name and set their positions to these points.
        Touch<UITouchAreaController>("ResumeButton", pausePanel.transform, 960, 750, ui.TogglePausePanel);
        Touch<UITouchAreaController>("ViewGuideButton", pausePanel.transform, 960, 350, ui.ViewGuideWhenPause);
        Touch<UITouchAreaController>("PauseBackToMenuButton", pausePanel.transform, 960, 200, teleport.BackToMenu);
        Touch<UITouchAreaController>("TurnOffGuideButton", guidePanel.transform, 960, 200, ui.TurnOffGuide);
        // UIManager is given the bars, panels, slider, mobile controller and both spawners'
        // objects, and it holds the same pause, data and volume events as the rest of the scene.
        ui.playerStatBar = statBar; ui.enemyStatBar = enemyBar;
        ui.pausePanel = pausePanel; ui.guidePanel = guidePanel; ui.volumeSlider = volumeSlider;
        ui.mobileUIController = mobile;
        ui.spawnerMobile = spawnerMobile.gameObject; ui.spawnerWin = spawner.gameObject;
        ui.skillNumOnWindows = Obj("SkillNumOnWindows", canvas, ui: true);
        ui.spellBtnOnWindows = Obj("SpellBtnOnWindows", canvas, ui: true);
        ui.maskAppear.AddListener(fashu.MaskAppear);
        ui.pauseEvent = Assets.pauseEvent; ui.dataEvent = Assets.dataEvent; ui.syncVolumeEvent = Assets.syncVolumeEvent;

        // The global volume's profile is created here and holds only a Vignette.
        var globalVolume = Obj("GlobalVolume").Add<Volume>();
        globalVolume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        globalVolume.profile.Add<Vignette>();
        var vignette = Obj("LowHealthVignette").Add<LowHealthVignette>(v => v.dataEvent = Assets.dataEvent);
        var ding = Obj("DingEffect").Add<DingEffect>(d => d.Offset = new Vector3(0, 50));
        var uiAudio = Obj("UIAudio").Add<UIAudio>(u => u.audioEvent = Assets.uiFXEvent).Clips();
        // The shadow starts inactive; OnPerfectDodge later calls its SetUp.
        var shadow = Obj("ShadowEffect", active: false).Add<ShadowEffect>(s => s.fadeDuration = 0.5f);
        shadow.gameObject.Add<SpriteRenderer>();
        var cam = Obj("CameraControl");
        cam.Add<CinemachineVirtualCamera>();
        cam.Add<CinemachineConfiner2D>();
        cam.Add<CinemachineCameraOffset>();
        // The camera's orthographic size stays between 55 and 80 and its vertical offset between 6
        // and 20, and it reads the box colliders of both bodies.
        cam.Add<CameraControl>(c =>
        {
            c.virtualCamera = cam.GetComponent<CinemachineVirtualCamera>();
            c.impulseSource = Obj("ImpulseSource", cam.transform).Add<CinemachineImpulseSource>();
            c.strongImpulseSource = Obj("StrongImpulseSource", cam.transform).Add<CinemachineImpulseSource>();
            (c.minOrthoSize, c.maxOrthoSize, c.minOffsetY, c.maxOffsetY, c.xSmoothSpeed) = (55, 80, 6, 20, 3);
            c.playerColl = player.GetComponent<BoxCollider2D>();
            c.enemyColl = boss.GetComponent<BoxCollider2D>();
            c.cameraShakeEvent = Assets.cameraShakeEvent;
            c.afterLoadedEvent = Assets.afterLoadedEvent;
        });

        // ---------------- the Inspector's event wiring ----------------
        data.OnTakeDamage.AddListener(character.GetHurt);
        // The damage argument is discarded; any damage to the player raises the shared camera
        // shake event.
        data.OnTakeDamage.AddListener(_ => Assets.cameraShakeEvent.RaisedEvent());
        data.OnTakeLightDamage.AddListener(character.GetHurt);
        data.OnParry.AddListener(parryLight.ActivateParryLight);
        // Character's PerfectDodge ignores the event's argument, while the shadow's SetUp receives
        // it.
        data.OnPerfectDodge.AddListener(_ => character.PerfectDodge());
        data.OnPerfectDodge.AddListener(shadow.SetUp);
        // UnityEvent listeners run in the order they were added, so on the player's death
        // Character reacts first, then the boss, the lose effects, the timer and finally the
        // music.
        data.OnDie.AddListener(character.PlayerDead);
        data.OnDie.AddListener(enemy.PlayerDie);
        data.OnDie.AddListener(lose.TriggerGameOver);
        data.OnDie.AddListener(gameOver.SetUpGameLosePanel);
        data.OnDie.AddListener(() => time.StopTimer(false));
        data.OnDie.AddListener(audioManager.PlayerStopBGM);
        // Both spawners check every skill ball, whichever layout is showing.
        character.skillBall.AddListener(spawnerMobile.Check);
        character.skillBall.AddListener(spawner.Check);
        character.reading.AddListener(multi.SetupLight);
        character.reading.AddListener(multi2.SetupLight);
        character.reading.AddListener(enemy.IsPlayerAttack);
        // drinkVolumeChange and drinkEmpty form a loop: Character reports the drink level to the
        // stat bar, and the bar calls back into Character when it signals empty.
        character.drinkVolumeChange.AddListener(statBar.DrinkVolumeChange);
        statBar.drinkEmpty.AddListener(character.DrinkEmpty);

        // The boss's damage, freeze, knock-out and death events go to WuKong2 and to the win
        // effects. Freezing shows the ding and plays the frozen audio.
        bossData.OnTakeDamage.AddListener(enemy.OnTakeDamage);
        bossData.OnTakeLightDamage.AddListener(enemy.OnTakeLightDamage);
        bossData.OnFrozen.AddListener(ding.ShowDing);
        bossData.OnFrozen.AddListener(_ => enemyAudio.PlayOnFrozenAudio());
        bossData.BreakFrozen.AddListener(ding.HideDing);
        bossData.OnKnockOut.AddListener(enemy.BeKnockOut);
        bossData.OnDie.AddListener(enemy.OnDie);
        bossData.OnDie.AddListener(winFont.SetupBattlewinFont);
        bossData.OnDie.AddListener(vignette.BattleWinEffect);
        bossData.OnDie.AddListener(uiAudio.PlayBattlewinAudio);
        bossData.OnDie.AddListener(gameOver.SetUpGameWinPanel);
        // StopTimer gets true for DaSheng and TigerPioneer and false for Train.
        bossData.OnDie.AddListener(() => time.StopTimer(variant != Variant.Train)); // no boss was chosen for practice
        bossData.OnDie.AddListener(audioManager.EnemyStopBGM);
    }
}
