using UnityEngine;
using Xunit;

/// <summary>
/// The level's own objects (J9-J18), each standing in a scene that the frame loop runs.
/// </summary>
public class LevelObjectTests : SceneTest
{
    [Fact]
    public void BlockMovesThroughItsDamageSpritesAndBreaksPastTheLast()
    {
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        var go = new GameObject("Block");
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        BlockHealth block = go.AddComponent<BlockHealth>();
        Host.Set(block, ("sprites", sprites));
        Host.Frame();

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
}
