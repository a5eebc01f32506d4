/*
 * Each test builds a small scene with Make, which takes a name, a position and optionally a layer
 * or tag. It hands components values by field name through Host.Set and advances the frame loop
 * with Frames, some frames holding keys. It then checks positions, active flags, ignored collider
 * pairs, clone counts by name and whether objects survive. A destroyed Unity object converts to
 * false, and that is how removal is asserted.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;
using static Level;

/// <summary>
/// The level's own objects, each standing in a scene that the frame loop runs.
/// </summary>
public class LevelObjectTests : SceneTest
{
    [Fact]
    public void PlatformIsSolidOnlyForAPlayerAboveItAndLetsXPlusDownDropThrough()
    {
        var level = new Level();
        GameObject platform = Make("Platform", 5, -2, 8);
        Collider2D solid = platform.AddComponent<BoxCollider2D>();
        Host.Set(platform.AddComponent<Platform>(), ("HeighestPoint", Make("HeighestPoint", 5, -1.5f).transform));
        Collider2D player = level.Player.GetComponent<Collider2D>();
        // The layer pair is set ignored first, so the assert after one frame shows that the
        // platform turned it back on and relies only on the pair of colliders.
        Physics2D.IgnoreLayerCollision(Level.PlayerLayer, 8);
        Frames(1);
        Assert.False(Physics2D.GetIgnoreLayerCollision(Level.PlayerLayer, 8));
        Assert.False(Physics2D.GetIgnoreCollision(solid, player));

        // Holding DownArrow, alone or together with X, lets the player's collider pass through the
        // platform.
        Frames(1, KeyCode.DownArrow);
        Assert.True(Physics2D.GetIgnoreCollision(solid, player));
        Frames(1, KeyCode.DownArrow, KeyCode.X);
        Assert.True(Physics2D.GetIgnoreCollision(solid, player));

        Frames(1);
        // After a frame with no key, two frames of C keep the pair ignored, and twenty more frames
        // without keys make the platform solid again.
        Frames(2, KeyCode.C);
        Assert.True(Physics2D.GetIgnoreCollision(solid, player));
        Frames(20);
        Assert.False(Physics2D.GetIgnoreCollision(solid, player));
        // At y −5 the player is below HeighestPoint at y −1.5, so the pair is ignored again within
        // one frame.
        level.Player.transform.position = new Vector3(0, -5, 0);
        Frames(1);
        Assert.True(Physics2D.GetIgnoreCollision(solid, player));
    }

    [Fact]
    public void GunTurnsTowardTheMouseAndSitsOnGunPos()
    {
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        Make("GunPos", 2, 1);
        GameObject gun = Make("Gun");
        Host.Set(gun.AddComponent<PlayerGunCenture>(), ("lerp", 50), ("offSet", 30));
        // ScreenToWorldPoint puts 108 pixels to a unit around the screen centre (960, 540). With
        // the camera at the origin, this mouse maps to world (2, 3), straight above GunPos at (2,
        // 1).
        Host.Mouse(new Vector2(960 + 2 * 108, 540 + 3 * 108));
        Frames(2);
        Assert.Equal(new Vector3(2, 1, 0), gun.transform.position);
        Quaternion expected = Quaternion.Euler(0, 0, -90 + 30);
        Assert.Equal(expected.z, gun.transform.rotation.z, 3);
        Assert.Equal(expected.w, gun.transform.rotation.w, 3);
    }

    [Fact]
    public void DoorOpensOnceWhenSomethingOnItsMaskReachesIt()
    {
        var openDoor = new Sprite();
        GameObject door = Make("Door");
        door.AddComponent<SpriteRenderer>();
        Collider2D doorCollider = door.AddComponent<BoxCollider2D>();
        GameObject outline = Make("Outline");
        GameObject[] ruins = { Make("Ruin", 1, 0), Make("Ruin", -1, 0) };
        Host.Set(door.AddComponent<Door>(), ("openDoor", openDoor), ("mask", 1 << Level.PlayerLayer), ("size", new Vector2(1, 1)),
            ("BoxCastStart", Make("BoxCastStart", 2, 0).transform), ("Outline", outline), ("Ruins", ruins),
            ("PunchDoorSource", Host.Prefab(new GameObject("Punch"))), ("PoddonSource", Host.Prefab(new GameObject("PoddonSource"))),
            ("poddonEffect", Host.Prefab(new GameObject("Poddon"))));
        // The player starts at x 5 with a unit box, clear of BoxCastStart at x 2, so the door
        // stays shut.
        GameObject player = Make("Player", 5, 0, Level.PlayerLayer);
        player.AddComponent<BoxCollider2D>();
        Frames(1);
        Assert.True(doorCollider.enabled);

        // Moved onto BoxCastStart, the player opens the door within one frame. Both ruins and the
        // outline are destroyed, the collider is disabled, two Poddon clones and one Punch clone
        // appear, and the sprite becomes openDoor.
        player.transform.position = new Vector3(2, 0, 0);
        Frames(1);
        Assert.False(ruins[0] || ruins[1] || outline || doorCollider.enabled);
        Assert.Equal(2, Count("Poddon(Clone)"));
        Assert.Equal(1, Count("Punch(Clone)"));
        Assert.Same(openDoor, door.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(-1, door.transform.localScale.x);

        // Three more frames leave the flip at −1, with a single PoddonSource clone in the scene.
        Frames(3);
        Assert.Equal(-1, door.transform.localScale.x);
        Assert.Equal(1, Count("PoddonSource(Clone)"));
    }

    [Fact]
    public void BlockMovesThroughItsDamageSpritesAndBreaksPastTheLast()
    {
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        GameObject go = Make("Block");
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        BlockHealth block = go.AddComponent<BlockHealth>();
        Host.Set(block, ("sprites", sprites));
        Host.Frame();

        // Each hit of 1 moves the sprite one index along sprites. The third hit goes past the last
        // sprite, and the object is still there until the next frame removes it.
        block.TakeDamage(1);
        Host.Frame();
        Assert.Same(sprites[1], renderer.sprite);
        block.TakeDamage(1);
        Host.Frame();
        Assert.Same(sprites[2], renderer.sprite);

        block.TakeDamage(1);
        Assert.True(go);
        Host.Frame();
        Assert.False(go);
    }

    [Fact]
    public void BlockTileShowsTheSpriteForEachNeighbourCombination()
    {
        string[] sprites = { "Base", "All", "Left", "Right", "Up", "Down", "LeftRight", "UpDown", "LeftUp", "LeftDown",
            "LeftUpDown", "LeftRightDown", "LeftRightUp", "RightUp", "RightDown", "RightUpDown" };
        string[] probes = { "leftPos", "rightPos", "upPos", "downPos" };
        Vector2[] sides = { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, -1) };
        // Bits 0 to 3 of neighbours stand for left, right, up and down. Each set bit places a
        // layer-10 box on that side, which the block mask 1 << 10 matches, and appends that side's
        // name in this order. So 5 expects "LeftUp", 0 expects "Base" and 15 expects "All".
        for (int neighbours = 0; neighbours < 16; neighbours++)
        {
            Host.Clear();
            GameObject go = Make("Block");
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
            blockRespriter tile = go.AddComponent<blockRespriter>();
            foreach (string sprite in sprites) Host.Set(tile, (sprite, new Sprite { name = sprite }));
            Host.Set(tile, ("block", 1 << 10));
            string expected = "";
            for (int side = 0; side < 4; side++)
            {
                Host.Set(tile, (probes[side], Make("Probe", sides[side].x, sides[side].y).transform));
                if ((neighbours & 1 << side) == 0) continue;
                Make("Neighbour", sides[side].x, sides[side].y, 10).AddComponent<BoxCollider2D>();
                expected += sprites[2 + side];
            }
            Frames(1);
            Assert.Equal(expected == "" ? "Base" : expected == "LeftRightUpDown" ? "All" : expected, renderer.sprite.name);
        }
    }

    [Fact]
    public void RoomIsShownOnlyWhileThePlayerIsInItsBox()
    {
        var level = new Level();
        GameObject rooms = Make("Rooms");
        // The room's 4 by 4 box sits at x 10. With the player outside it the rooms object is
        // hidden, and once the player is moved to (10, 0) it is shown.
        Host.Set(Make("RoomCooling", 10, 0).AddComponent<RoomCooling>(), ("lacates", rooms),
            ("playerMask", 1 << Level.PlayerLayer), ("size", new Vector2(4, 4)));
        Frames(1);
        Assert.False(rooms.activeSelf);
        level.Player.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        Assert.True(rooms.activeSelf);

        // With the player destroyed, rooms that were hidden by hand are shown again after one
        // frame.
        Object.Destroy(level.Player);
        Frames(1);
        rooms.SetActive(false);
        Frames(1);
        Assert.True(rooms.activeSelf);
    }

    [Fact]
    public void EnemiesAreActiveOnlyWhileTheMaskOverlapsTheRoom()
    {
        GameObject enemies = Make("Enemies");
        Host.Set(Make("Room").AddComponent<checkInRoom>(), ("size", new Vector2(4, 4)), ("mask", 1 << Level.PlayerLayer), ("enemyes", enemies));
        // At x 10 the player is clear of the 4 by 4 room at the origin; at x 1 its box lies inside
        // the room.
        GameObject player = Make("Player", 10, 0, Level.PlayerLayer);
        player.AddComponent<BoxCollider2D>();
        Frames(1);
        Assert.False(enemies.activeSelf);
        player.transform.position = new Vector3(1, 0, 0);
        Frames(1);
        Assert.True(enemies.activeSelf);
    }

    [Fact]
    public void FirstTierSpawnerMakesABossAndOtherTiersNone()
    {
        RoomFabs fabs = ScriptableObject.CreateInstance<RoomFabs>();
        fabs.BossesFirstTier = new[] { Host.Prefab(new GameObject("Boss")) };
        // The first spawner keeps its default tier. The second is set to tier 1 and spawns
        // nothing, so the only boss stands at the first spawner's position (4, 2).
        Make("Spawner", 4, 2).AddComponent<BossSpawner>().bosses = fabs;
        BossSpawner second = Make("Spawner", 8, 2).AddComponent<BossSpawner>();
        second.bosses = fabs;
        Host.Set(second, ("Tier", 1));
        Frames(1);
        Assert.Equal(1, Count("Boss(Clone)"));
        Assert.Equal(new Vector3(4, 2, 0), GameObject.Find("Boss(Clone)").transform.position);
    }

    [Fact]
    public void SphereHealsEnemiesInsideButItsOwnerAndShrinksAway()
    {
        EnemyHealth owner = Enemy(0, 10), near = Enemy(1, 10), far = Enemy(10, 10);
        Light2D light = Make("Light").AddComponent<Light2D>();
        GameObject sphere = Make("Sphere");
        sphere.transform.localScale = new Vector3(4, 4, 4);
        EnemyBuff buff = sphere.AddComponent<EnemyBuff>();
        Host.Set(buff, ("sizeCoeff", 2), ("layerMask", 1 << Level.EnemyLayer), ("DestroyTime", 10), ("light", light),
            ("lightCoeff", 1.5f), ("self", owner.gameObject));
        Frames(1);
        // The light radius is the sphere's scale times lightCoeff: 4 × 1.5 = 6.
        Assert.Equal(6, light.pointLightOuterRadius);
        // After 6 damage each enemy has 4 of its 10 hp left. One frame heals near back to 10,
        // while the owner, given as self, and far stay at 4.
        foreach (EnemyHealth enemy in new[] { owner, near, far }) enemy.TakeDamage(6);
        Frames(1);
        Assert.Equal(10, near.hp);
        Assert.Equal(4, owner.hp);
        Assert.Equal(4, far.hp);

        // Ten frames after destroySphere the scale has fallen to 2 and the light radius to 2 × 1.5
        // = 3; fifteen more frames remove the sphere.
        buff.destroySphere();
        Frames(10);
        Assert.Equal(2, sphere.transform.localScale.x, 3);
        Assert.Equal(3, light.pointLightOuterRadius, 3);
        Frames(15);
        Assert.False(sphere);
    }

    [Fact]
    public void TorchVolumeFallsWithDistanceAndTheTorchGoesWithThePlayer()
    {
        var level = new Level();
        GameObject torch = Make("Torch", 4, 0);
        AudioSource source = torch.AddComponent<AudioSource>();
        Host.Set(torch.AddComponent<DinamicTorchSound>(), ("Coeff", 0.1f));
        Frames(1);
        // The 0.6 equals 1 − 4 × 0.1 for a torch four units along x. At x 20 the volume is 0, the
        // lowest value AudioSource.volume allows.
        Assert.Equal(0.6f, source.volume, 3);
        torch.transform.position = new Vector3(20, 0, 0);
        Frames(1);
        Assert.Equal(0, source.volume);

        Object.Destroy(level.Player);
        Frames(2);
        Assert.False(torch);
    }

    [Fact]
    public void PortalOrbSquaresItsDamageAndHurtsEachEnemyOnce()
    {
        // The first enemy has 2 hp and dies. Over the 40 frames the second loses 4 of its 10 hp,
        // only once. The orb is gone by then and timeScale is back at 1.
        EnemyHealth first = Enemy(3, 2), second = Enemy(6, 10);
        GameObject orb = Make("Orb");
        PortalOrb portalOrb = orb.AddComponent<PortalOrb>();
        Host.Set(portalOrb, ("speed", 20), ("radius", 0.5f), ("enemyMask", 1 << Level.EnemyLayer), ("dashTime", 0.5f));
        portalOrb.OtherPortal = Make("Portal", 10, 0).transform;
        Frames(40);
        Assert.False(first);
        Assert.Equal(6, second.hp);
        Assert.False(orb);
        Assert.Equal(1f, Time.timeScale);
    }
}
