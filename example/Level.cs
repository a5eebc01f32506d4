using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level scene as the Unity scene holds it, built in code: the player standing on the ground,
/// the HUD, an enemy, the main camera, the void effect and the prefabs that the player spawns.
/// </summary>
public class Level
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer, so GroundLayer 6 gives 64 and EnemyLayer 7 gives 128.
    /// </summary>
    public const int PlayerLayer = 3;
    public const int GroundLayer = 6;
    public const int EnemyLayer = 7;
    public const int CameraStopLayer = 9;

    /// <summary>
    /// The player animator's states, as its controller names them.
    /// </summary>
    public static readonly string[] States = { "Idle", "Jump", "AttackRight", "AttackUp", "AttackDown", "Parry", "Dash", "FirstCharUlt" };

    public readonly GameObject Player;
    public readonly PlayerController Controller;
    public readonly PlayerHealth Health;
    public readonly Animator Animator;
    public readonly AudioSource HitSound;
    public readonly AudioSource DashSound;
    public readonly AudioSource HealHeartSound;
    public readonly Image[] Herts;
    public readonly Image DashImage;
    public readonly Image TpImage;
    public readonly Image UltFill;
    public readonly Image ParryIcon;
    public readonly GameObject DieScreen;
    /// <summary>
    /// Status counts a heart as full only when its sprite is this very object, so these same
    /// instances go to PlayerHealth as fullHp and emptyHp below.
    /// </summary>
    public readonly Sprite FullHp = new Sprite { name = "fullHp" };
    public readonly Sprite EmptyHp = new Sprite { name = "emptyHp" };
    public readonly EnemyHealth Enemy;
    public readonly CameraMoover MainCamera;
    public readonly voidEffect VoidEffect;

    public Level()
    {
        // The ground is 1 high at y -1.5, so its top is at y -1. That is where the bottom of the
        // player's 2-high box at y 0 sits, so the player starts standing on it.
        Box(Make("Ground", 0, -1.5f, GroundLayer), 100, 1);

        // Player must be assigned before any Point call, because Point parents the new point to
        // the player.
        Player = Make("Player", 0, 0, PlayerLayer, "Player");
        Player.AddComponent<SpriteRenderer>();
        Player.AddComponent<Rigidbody2D>();
        Box(Player, 1, 2);
        Animator = Player.AddComponent<Animator>();
        Controller = Player.AddComponent<PlayerController>();
        Health = Player.AddComponent<PlayerHealth>();
        HitSound = Player.AddComponent<AudioSource>();
        DashSound = Player.AddComponent<AudioSource>();
        HealHeartSound = Player.AddComponent<AudioSource>();
        // Every state named here must also be in States. Status looks the current state up with
        // First, which throws when nothing matches.
        Host.Set(Animator, ("controller", new AnimatorController()
            .On("JumpUp", "Jump", 0.3f)
            .On("attakRight", "AttackRight", 0.3f)
            .On("attakUp", "AttackUp", 0.3f)
            .On("attakDown", "AttackDown", 0.3f)
            .On("OffAttak", "Idle")
            .On("Parry", "Parry", 0.5f, (0.5f, "OffParry"))
            .On("Dash", "Dash", 0.2f)
            .On("Ult", "FirstCharUlt", 0.6f, (0f, "activateUltVelocity"), (0.2f, "CastArrow"), (0.4f, "FirstCharUltNearDamage"))));
        // The points are children of the player and follow it. With the player at the origin and
        // scale 1, GroundCheck sits at world (0, -1), the bottom of the player's box.
        Host.Set(Controller, ("speed", 5), ("jumpForce", 5), ("_rayPos", Point("GroundCheck", 0, -1)),
            ("Ground", 1 << GroundLayer), ("checkGroundDistance", new Vector2(0.8f, 0.2f)), ("JumpSource", Fab<AudioSource>("JumpSource", 1)),
            ("RightAttackPosition", Point("RightAttack", 1, 0)), ("RightAttackSize", new Vector2(2, 1.5f)),
            ("UpAttackPosition", Point("UpAttack", 0, 1.5f)), ("UpAttackSize", new Vector2(1.5f, 1.5f)),
            ("DownAttackPosition", Point("DownAttack", 0, -1.5f)), ("DownAttackSize", new Vector2(1.5f, 1.5f)),
            ("HitMask", 1 << EnemyLayer), ("damageCoeff", 5), ("attackKnockBack", 250), ("HitSound", HitSound),
            ("HitOrb", Fab<SpriteRenderer>("HitOrb", 0.5f)), ("rightAnim", "AttackRight"), ("upAnim", "AttackUp"), ("downAnim", "AttackDown"));

        Herts = new[] { Hud("Heart"), Hud("Heart"), Hud("Heart"), Hud("Heart") };
        DashImage = Hud("DashImage");
        TpImage = Hud("TpImage");
        UltFill = Hud("FirstCharUltFill", "FirstCharUltFill");
        // The ult gauge starts empty, so Status reads ult=0.00 until it fills.
        UltFill.fillAmount = 0;
        ParryIcon = Hud("ParryIcon", "ParryIcon");
        DieScreen = new GameObject("DieScreen");
        DieScreen.SetActive(false);

        // These are built in dependency order: the orb comes before the portal that holds it, and
        // the portal and spine come before PlayerHealth, which holds both.
        GameObject orb = Host.Prefab(new GameObject("PortalOrb"));
        Host.Set(orb.AddComponent<PortalOrb>(), ("speed", 20), ("radius", 0.5f), ("enemyMask", 1 << EnemyLayer), ("dashTime", 0.5f));
        GameObject portal = Host.Prefab(new GameObject("Portal"));
        portal.AddComponent<SpriteRenderer>();
        Host.Set(portal.AddComponent<Portal>(), ("lifeTime", 1), ("stepSpeed", 2), ("size", new Vector2(1, 1)),
            ("playerMask", 1 << PlayerLayer), ("cd", 0.5f), ("startcd", 0.5f), ("orb", orb));
        GameObject spine = Fab<SpriteRenderer>("Spine", 2);
        spine.AddComponent<Spine>().speed = 20;
        Host.Set(Health, ("parrySource", Fab<AudioSource>("ParrySource", 1)), ("parryResetSource", Fab<AudioSource>("ParryResetSource", 1)),
            ("resetParryTime", 0.5f), ("resetColor", Color.red), ("activeColor", Color.blue), ("Emmision", 2),
            ("TakeDamageCoeff", 1), ("DieScreen", DieScreen), ("MaxHp", 3), ("curHp", 3), ("fullHp", FullHp), ("emptyHp", EmptyHp),
            ("Herts", Herts), ("UnDamageblTime", 1), ("normal", new Color(1, 1, 1)), ("frame", Color.red),
            ("portalFab", portal), ("resetTpSpeed", 0.25f), ("TpImage", TpImage),
            ("DashStreight", 1500), ("DashTime", 0.2f), ("StartDashTime", 0.2f), ("DashImage", DashImage), ("DashResetSpeed", 0.5f),
            ("DashEffect", Fab<SpriteRenderer>("DashEffect", 0.5f)), ("DashSound", DashSound),
            ("NeedHitForHeal", 2), ("HealHeartSound", HealHeartSound),
            ("salaryForHit", 0.25f), ("needToUseFirstCharUlt", 1), ("Spine", spine), ("ammountadd", 2.5f),
            ("FirstCharUltNearDamageradius", 3), ("FirstCharUltNearDamageenemymask", 1 << EnemyLayer));

        // With no Rigidbody2D here, the physics step never moves the enemy. Contacts with the
        // player are still reported, because the player has a body.
        GameObject enemy = Make("Enemy", 3, 0, EnemyLayer, "Enemy");
        Box(enemy, 1, 2);
        Enemy = enemy.AddComponent<EnemyHealth>();
        Enemy.hp = 100;

        // Make places objects at z 0. The camera is then moved to z -10, in front of the sprites,
        // as Unity's default 2D camera is.
        GameObject cam = Make("Main Camera", 0, 1, 0, "MainCamera");
        cam.transform.position = new Vector3(0, 1, -10);
        cam.AddComponent<Camera>();
        MainCamera = cam.AddComponent<CameraMoover>();
        Host.Set(MainCamera, ("speed", 5), ("YOffset", 1), ("BoxSize", new Vector2(1, 1)), ("mask", 1 << CameraStopLayer));

        VoidEffect = new GameObject("VoidEffect").AddComponent<voidEffect>();
    }

    /// <summary>
    /// One line: the frame, the player's position, full hearts, the dash, portal, parry and ult
    /// fills, the animator's state, the enemy's hp and the portal count.
    /// </summary>
    public string Status(int frame)
    {
        Vector3 p = Player.transform.position;
        AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo(0);
        // A destroyed enemy compares equal to null under Unity's rule, so it reads as dead.
        string enemy = Enemy ? Enemy.hp.ToString() : "dead";
        // Invariant formatting keeps '.' as the decimal mark in any culture, so 0.25 never becomes
        // 0,25.
        return FormattableString.Invariant($"{frame} pos=({p.x:0.00}, {p.y:0.00}) hearts={Herts.Count(h => h.sprite == FullHp)} dash={DashImage.fillAmount:0.00} tp={TpImage.fillAmount:0.00} parry={ParryIcon.fillAmount:0.00} ult={UltFill.fillAmount:0.00} state={States.First(state.IsName)} enemy={enemy} portals={Health.portalCount}");
    }

    public static GameObject Make(string name, float x = 0, float y = 0, int layer = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    private static void Box(GameObject go, float width, float height)
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    }

    private Transform Point(string name, float x, float y)
    {
        Transform point = new GameObject(name).transform;
        // SetParent keeps the world position, so the local offset must be set after parenting for
        // it to count from the player.
        point.SetParent(Player.transform);
        point.localPosition = new Vector3(x, y, 0);
        return point;
    }

    private static Image Hud(string name, string tag = "Untagged")
    {
        return Make(name, 0, 0, 0, tag).AddComponent<Image>();
    }

    /// <summary>
    /// A prefab that removes itself after its life, as the spawned sounds and effects do.
    /// </summary>
    private static GameObject Fab<T>(string name, float life) where T : Component
    {
        // life is the number of seconds handed to AutoDestroyer as time: the jump and parry sounds
        // last 1 second and the spine lasts 2.
        GameObject go = Host.Prefab(new GameObject(name));
        go.AddComponent<T>();
        Host.Set(go.AddComponent<AutoDestroyer>(), ("time", life));
        return go;
    }
}
