/*
 * Drives the player through the level scene and checks moves, attacks, damage, parry, dash, ult,
 * portals and the camera. Each test gets a new instance: the SceneTest base constructor clears the
 * host first, then a fresh Level is built. Frames holds keys for a number of frames, and the
 * asserts then read physics, animator, UI and spawned clones. Most tests wait an empty frame
 * before a key press, so each press reads as a new press and not as a held key.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's moves, attacks and abilities on the example's level scene.
/// </summary>
public class PlayerTests : SceneTest
{
    private readonly Level level;

    public PlayerTests()
    {
        level = new Level();
    }

    private Vector3 Position => level.Player.transform.position;

    /// <summary>
    /// Reads only animator layer 0, so a state playing on any other layer never matches.
    /// </summary>
    private bool State(string name) => level.Animator.GetCurrentAnimatorStateInfo(0).IsName(name);

    /// <summary>
    /// Counts hearts by their sprite and ignores whether each heart is active.
    /// </summary>
    private int Hearts() => level.Herts.Count(h => h.sprite == level.FullHp);

    /// <summary>
    /// The key-free second frame lets the attack land and keeps back-to-back calls apart as
    /// separate presses.
    /// </summary>
    private void Hit()
    {
        Frames(1, KeyCode.X);
        Frames(1);
    }

    [Fact]
    public void WalksFlipsAndJumpsOnlyFromTheGround()
    {
        // Five frames of RightArrow end at x = 1, within three decimals.
        Frames(5, KeyCode.RightArrow);
        Assert.Equal(1f, Position.x, 3);
        Assert.True(level.Animator.GetBool("isRunning"));
        Frames(1, KeyCode.LeftArrow);
        Assert.True(level.Player.transform.localScale.x < 0);

        Frames(1);
        Frames(1, KeyCode.Z);
        Assert.Equal(10f, level.Controller._rb.velocity.y, 3);
        Assert.Equal(1, Count("JumpSource(Clone)"));
        Assert.True(State("Jump"));

        // In the air after three frames, a cleared velocity plus Z must leave y at exactly 0 and
        // spawn no second jump sound, so jumping needs the ground.
        Frames(3);
        level.Controller._rb.velocity = new Vector2(0, 0);
        Frames(1, KeyCode.Z);
        Assert.Equal(0f, level.Controller._rb.velocity.y);
        Assert.Equal(1, Count("JumpSource(Clone)"));
        Assert.True(level.Animator.GetBool("Fall"));
    }

    [Fact]
    public void SideAttackHurtsTheEnemyAndChargesTheUlt()
    {
        // After facing right, the attack state shows on the press frame, but damage, ult charge,
        // sound and orb only show on the next frame.
        Frames(5, KeyCode.RightArrow);
        Frames(1);
        Frames(1, KeyCode.X);
        Assert.True(State("AttackRight"));

        Frames(1);
        Assert.Equal(95, level.Enemy.hp);
        Assert.Equal(0.25f, level.Health.ultFill);
        Assert.True(level.HitSound.isPlaying);
        Assert.Equal(1, Count("HitOrb(Clone)"));
        // Knockback sends the player left, against the right-facing attack.
        Assert.True(level.Controller._rb.velocity.x < 0);
        Assert.True(State("Idle"));
    }

    [Fact]
    public void DownHitBouncesUpUpHitPushesDownAndOnlyEnemiesTakeDamage()
    {
        Transform enemy = level.Enemy.transform;
        enemy.position = new Vector3(0, -1.5f, 0);
        Frames(1);
        Frames(1, KeyCode.X, KeyCode.DownArrow);
        Frames(1);
        Assert.Equal(95, level.Enemy.hp);
        // The down-hit bounce gives the same 10 upward as a jump.
        Assert.Equal(10f, level.Controller._rb.velocity.y, 3);

        level.Controller._rb.velocity = new Vector2(0, 0);
        enemy.position = Position + new Vector3(0, 1.5f, 0);
        Frames(1, KeyCode.X, KeyCode.UpArrow);
        Frames(1);
        Assert.Equal(90, level.Enemy.hp);
        Assert.Equal(-5f, level.Controller._rb.velocity.y, 3);

        // Without its tag the enemy takes no damage, and the ult fill stays at 0.5 from the two
        // earlier hits at 0.25 each.
        level.Enemy.gameObject.tag = "Untagged";
        Frames(1, KeyCode.X, KeyCode.UpArrow);
        Frames(1);
        Assert.Equal(90, level.Enemy.hp);
        Assert.Equal(0.5f, level.Health.ultFill);
        Assert.True(State("Idle"));
    }

    [Fact]
    public void DamageBlinksGivesInvulnerabilityHealsOnHitsAndKills()
    {
        Frames(1);
        Assert.False(level.Herts[3].gameObject.activeSelf);
        // Two hits in the same frame cost only one heart: from 3 to 2, since the dash test shows 3
        // at the start.
        level.Health.TakeDamage(1);
        level.Health.TakeDamage(1);
        Frames(1);
        Assert.Equal(2, Hearts());
        Assert.Equal(Color.red, level.Player.GetComponent<SpriteRenderer>().color);

        // Fifty frames later a hit lands again and drops the count to 1.
        Frames(50);
        level.Health.TakeDamage(1);
        Frames(1);
        Assert.Equal(1, Hearts());

        // The third hit restores one heart: two hits leave 1, the third gives 2.
        Frames(5, KeyCode.RightArrow);
        Hit();
        Hit();
        Assert.Equal(1, Hearts());
        Hit();
        Assert.Equal(2, Hearts());
        Assert.True(level.HealHeartSound.isPlaying);

        level.Health.TakeDamage(5, true);
        Frames(2, KeyCode.RightArrow);
        // Position is read after death, and five more frames of RightArrow must not move the
        // player.
        Vector3 at = Position;
        Frames(5, KeyCode.RightArrow);
        Assert.Equal(0, Hearts());
        Assert.True(level.DieScreen.activeSelf);
        Assert.False(level.Controller.CanMoove);
        Assert.Equal(at, Position);
    }

    [Fact]
    public void ParryAbsorbsTheNextHitUntilItsAnimationEnds()
    {
        Frames(1);
        Assert.Equal(Color.blue * 2, level.ParryIcon.material.GetColor("_Color"));
        Assert.Equal(1, Count("ParryResetSource(Clone)"));

        Frames(1, KeyCode.S);
        Assert.True(State("Parry"));
        Assert.Equal(0, level.ParryIcon.fillAmount);
        // Thirty frames after the press the parry no longer absorbs, so this hit drops the hearts
        // from 3 to 2.
        Frames(30);
        Assert.Equal(Color.red * 2, level.ParryIcon.material.GetColor("_Color"));
        level.Health.TakeDamage(1);
        Frames(1);
        Assert.Equal(2, Hearts());

        // A hit right after a fresh press is absorbed: hearts stay at 2 and one ParrySource
        // spawns.
        Frames(100);
        Frames(1, KeyCode.S);
        level.Health.TakeDamage(1);
        Frames(1);
        Assert.Equal(2, Hearts());
        Assert.Equal(1, Count("ParrySource(Clone)"));

        // Sixty frames is not long enough for a new parry, so the state stays Idle and the hit
        // lands.
        Frames(60);
        Frames(1, KeyCode.S);
        Assert.True(State("Idle"));
        level.Health.TakeDamage(1);
        Frames(1);
        Assert.Equal(1, Hearts());
    }

    [Fact]
    public void DashPushesAlongTheFacingWithoutDamageThenRefills()
    {
        Frames(1);
        Frames(1, KeyCode.C);
        Assert.True(level.Health.dashing);
        Assert.True(State("Dash"));
        Assert.Equal(0, level.DashImage.fillAmount);
        Assert.True(level.DashSound.isPlaying);
        Assert.Same(level.Player.transform, GameObject.Find("DashEffect(Clone)").transform.parent);
        // A hit during the dash costs nothing, so 3 hearts remain afterward.
        level.Health.TakeDamage(1);

        Frames(15);
        Assert.False(level.Health.dashing);
        Assert.Equal(3, Hearts());
        float first = Position.x;
        Assert.True(first > 5);

        // An immediate second press fails because the dash bar is still empty.
        Frames(1, KeyCode.C);
        Assert.False(level.Health.dashing);
        Frames(100);
        Frames(1, KeyCode.C);
        Frames(15);
        // A dash after refilling covers the same distance again, so x doubles exactly.
        Assert.Equal(2 * first, Position.x, 3);
    }

    [Fact]
    public void UltPinsThePlayerCastsASpineAndHurtsEnemiesNearby()
    {
        Frames(5, KeyCode.RightArrow);
        // With an empty ult bar, W does nothing.
        Frames(1, KeyCode.W);
        Assert.True(State("Idle"));
        // Four hits at 0.25 each fill the bar to exactly 1.
        for (int i = 0; i < 4; i++) Hit();
        Assert.Equal(1, level.Health.ultFill);
        Assert.True(level.UltFill.fillAmount > 0);

        Frames(1, KeyCode.W);
        Assert.True(State("FirstCharUlt"));
        Assert.Equal(0, level.Health.ultFill);
        Frames(2);
        Vector3 at = Position;
        Frames(12, KeyCode.RightArrow);
        Assert.Equal(at, Position);
        Assert.True(GameObject.Find("Spine(Clone)").transform.position.x > at.x);
        // The 80 matches four hits of 5 each; the spine's own 2 damage only shows ten frames later
        // as 78.
        Assert.Equal(80, level.Enemy.hp);

        Frames(10);
        Assert.Equal(78, level.Enemy.hp);
        Frames(15, KeyCode.RightArrow);
        Assert.True(State("Idle"));
        Assert.True(Position.x > at.x);
    }

    [Fact]
    public void UltSpineFliesLeftForALeftFacingPlayer()
    {
        Frames(1, KeyCode.LeftArrow);
        // Sets the fill directly, so no enemy hits are needed to cast.
        level.Health.ultFill = 1;
        Frames(1, KeyCode.W);
        Frames(15);
        GameObject spine = GameObject.Find("Spine(Clone)");
        Assert.True(spine.transform.localScale.x < 0);
        Assert.True(spine.GetComponent<Spine>().speed < 0);
        Assert.True(spine.transform.position.x < Position.x);
    }

    [Fact]
    public void PortalsLinkTeleportSendAnOrbAndFadeAway()
    {
        level.Enemy.transform.position = new Vector3(1, 0, 0);
        Frames(1);
        Frames(1, KeyCode.A);
        Frames(10, KeyCode.RightArrow);
        Assert.Equal(1, level.Health.portalCount);
        Frames(1, KeyCode.A);
        Frames(6, KeyCode.RightArrow);
        Frames(24);
        Assert.Equal(2, level.Health.portalCount);
        Assert.True(level.TpImage.fillAmount < 0.1f);

        // Capped at five frames so the walk back across the portal can't loop forever. It stops
        // once x is at most 1.
        for (int i = 0; i < 5 && Position.x > 1; i++) Frames(1, KeyCode.LeftArrow);
        Assert.True(Position.x < 1);
        Assert.True(level.VoidEffect.doing);
        Frames(1);
        Assert.Equal(98, level.Enemy.hp);
        // The orb hit halves the time scale, and it returns to 1 once the orb is gone.
        Assert.Equal(0.5f, Time.timeScale);
        Frames(10);
        Assert.Null(Object.FindObjectOfType<PortalOrb>());
        Assert.Equal(1f, Time.timeScale);
        Assert.False(level.Enemy.TakedDamageOrb);

        Frames(140);
        Assert.Equal(0, level.Health.portalCount);
        Assert.Null(Object.FindObjectOfType<Portal>());
        // Right after the portals fade, pressing A places none.
        Frames(1, KeyCode.A);
        Frames(1);
        Assert.Equal(0, level.Health.portalCount);
    }

    [Fact]
    public void CameraEasesTowardThePlayerUnlessItsBoxMeetsTheMask()
    {
        Frames(10, KeyCode.RightArrow);
        Vector3 cam = level.MainCamera.transform.position;
        // The camera lags behind: it has moved right but stays short of the player.
        Assert.InRange(cam.x, 0.1f, Position.x - 0.1f);
        Assert.Equal(1f, cam.y, 3);
        Assert.Equal(-10f, cam.z, 3);

        // A CameraStop box placed one unit below the camera must freeze it exactly in place.
        Level.Make("CameraStop", cam.x, cam.y - 1, Level.CameraStopLayer).AddComponent<BoxCollider2D>();
        Frames(5, KeyCode.RightArrow);
        Assert.Equal(cam, level.MainCamera.transform.position);
    }
}
