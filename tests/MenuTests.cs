/*
 * Each test builds panels, buttons and effect objects, then either calls a button's method
 * directly or runs frames. It checks which objects are active, the "blood" value in PlayerPrefs,
 * clone counts, colours and scales. Taken together, the two blood tests show that a blood value of
 * 1 turns blood off and 0 turns it on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Level;

/// <summary>
/// The menu, the blood setting and the small effects. A button's method is called as
/// Unity's Button calls it; the rest runs in the frame loop.
/// </summary>
public class MenuTests : SceneTest
{
    [Fact]
    public void MenuButtonsShowOnlyTheirPanel()
    {
        GameObject first = Make("First"), play = Make("Play"), settings = Make("Settings");
        PlayButton button = Make("Button").AddComponent<PlayButton>();
        Host.Set(button, ("firstTier", first), ("playTier", play), ("settingsTier", settings));
        // SellectMode leaves only the play panel active, and SettingsOpen then leaves only the
        // settings panel active.
        button.SellectMode();
        Assert.Equal(new[] { false, true, false }, new[] { first.activeSelf, play.activeSelf, settings.activeSelf });
        button.SettingsOpen();
        Assert.Equal(new[] { false, false, true }, new[] { first.activeSelf, play.activeSelf, settings.activeSelf });
    }

    [Fact]
    public void BackToMenuDestroysTheSeedGenerationAndLoadsTheMenu()
    {
        SeedGeneration seed = Make("Level").AddComponent<SeedGeneration>();
        BackToMenu back = Make("Button").AddComponent<BackToMenu>();
        Frames(1);
        // The call leaves both the SeedGeneration and the button's own component destroyed and
        // loads the Menu scene.
        back.ComeBackToMenu();
        Assert.False(seed || back);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ShapedButtonTakesItsAlphaThreshold()
    {
        Image image = Make("Button").AddComponent<Image>();
        Host.Set(image.gameObject.AddComponent<pointButton>(), ("alfa", 0.5f), ("image", image));
        Frames(1);
        Assert.Equal(0.5f, image.alphaHitTestMinimumThreshold);
    }

    [Fact]
    public void BloodSettingFlipsAndShowsTheMatchingToggle()
    {
        GameObject on = Make("BloodOn"), off = Make("BloodOff");
        BloodSettings settings = Make("Settings").AddComponent<BloodSettings>();
        Host.Set(settings, ("bloodActivated", on), ("bloodDeActivated", off));
        // The first call sets blood to 1 and shows bloodDeActivated; the second sets it back to 0
        // and shows bloodActivated.
        settings.activateDeactivateBlood();
        Assert.Equal(1, PlayerPrefs.GetInt("blood"));
        Assert.True(off.activeSelf && !on.activeSelf);
        settings.activateDeactivateBlood();
        Assert.Equal(0, PlayerPrefs.GetInt("blood"));
        Assert.True(on.activeSelf && !off.activeSelf);
    }

    [Fact]
    public void BloodSpawnsOnlyWithTheSettingAtZeroShrinksAndIsPushedOnContact()
    {
        GameObject drop = Host.Prefab(Make("Blood"));
        Host.Set(drop.AddComponent<blood>(), ("speed", 0.1f), ("contactForce", 100));
        drop.AddComponent<Rigidbody2D>();
        drop.AddComponent<BoxCollider2D>();
        // The ground sits at the spawn pose (0, 5), so each new drop overlaps it, and the drop's
        // Rigidbody2D lets Physics2D.Step report that contact.
        Make("Ground", 0, 5).AddComponent<BoxCollider2D>();
        Host.Set(Make("Spawner").AddComponent<bloodSpawner>(), ("StartTime", 0.1f), ("blood", drop),
            ("poses", new[] { Make("Pose", 0, 5).transform }), ("min", 8), ("max", 9));
        // At 1 nothing spawns for ten frames. At 0 the first frame spawns 8 drops, and six frames
        // later a second batch brings the count to 16.
        PlayerPrefs.SetInt("blood", 1);
        Frames(10);
        Assert.Equal(0, Count("Blood(Clone)"));

        PlayerPrefs.SetInt("blood", 0);
        Frames(1);
        Assert.Equal(8, Count("Blood(Clone)"));
        Frames(6);
        Assert.Equal(16, Count("Blood(Clone)"));
        var drops = Host.objects.Where(g => g.name == "Blood(Clone)").ToList();
        // Every drop has shrunk below scale 1 without reaching zero, and at least one has been
        // pushed sideways by its contact.
        Assert.All(drops, d => Assert.InRange(d.transform.localScale.x, 0.01f, 0.99f));
        float[] pushes = drops.Select(d => d.GetComponent<Rigidbody2D>().velocity.x).ToArray();
        Assert.Contains(pushes, v => v != 0);

        // Switching back to 1 removes every drop within twelve frames.
        PlayerPrefs.SetInt("blood", 1);
        Frames(12);
        Assert.Equal(0, Count("Blood(Clone)"));
    }

    [Fact]
    public void ColourAndScalePulseBetweenTheirEnds()
    {
        Image image = Make("Icon").AddComponent<Image>();
        Host.Set(image.gameObject.AddComponent<ColorChange>(), ("first", Color.red), ("second", Color.blue), ("firstEmmis", 1),
            ("secondEmmis", 2), ("GoToSecond", true), ("Material", true), ("name", "_Color"), ("swapSpeed", 1));
        GameObject pulse = Make("Pulse");
        Host.Set(pulse.AddComponent<DinamicSwapDistance>(), ("adder", 12.5f), ("max", 1.5f), ("IsGrade", true));
        var colours = new Color[4];
        float[] scales = new float[5];
        for (int i = 0; i < 5; i++)
        {
            Frames(1);
            if (i < 4) colours[i] = image.material.GetColor("_Color");
            scales[i] = pulse.transform.localScale.x;
        }
        // GoToSecond starts toward the second colour, so the frames alternate between blue at
        // emission 2 and red at emission 1. The scale moves 0.25 a frame and turns back at 1.5 and
        // at 1.
        Assert.Equal(new[] { Color.blue * 2, Color.red, Color.blue * 2, Color.red }, colours);
        Assert.Equal(new[] { 1.25f, 1.5f, 1.25f, 1f, 1.25f }, scales);
    }

    [Fact]
    public void AutoDestroyerWaitsItsTimeOrTenSecondsAndRandomSpriteShowsOneOfItsSprites()
    {
        GameObject timed = Make("Timed");
        Host.Set(timed.AddComponent<AutoDestroyer>(), ("time", 0.5f));
        GameObject untimed = Make("Untimed");
        untimed.AddComponent<AutoDestroyer>();
        Sprite[] sprites = { new Sprite(), new Sprite() };
        GameObject look = Make("Look");
        SpriteRenderer renderer = look.AddComponent<SpriteRenderer>();
        Host.Set(look.AddComponent<RandomSprite>(), ("sprite", sprites));

        // 24 frames fall short of the timed object's 0.5 s and 27 frames pass it. The untimed
        // object, with no time set, outlasts 496 frames and is gone by 506, which is its
        // ten-second default.
        Frames(24);
        Assert.Contains(renderer.sprite, sprites);
        Assert.True(timed);
        Frames(3);
        Assert.False(timed);
        Frames(469);
        Assert.True(untimed);
        Frames(10);
        Assert.False(untimed);
    }
}
