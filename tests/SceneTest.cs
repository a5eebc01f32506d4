using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene; the frame loop runs as Unity would run it.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Clear();
    }

    /// <summary>
    /// Holds the keys for n frames.
    /// </summary>
    protected static void Frames(int n, params KeyCode[] keys)
    {
        Host.Hold(keys);
        for (int i = 0; i < n; i++) Host.Frame();
    }

    protected static int Count(string name) => Host.objects.Count(g => g.name == name);

    protected static EnemyHealth Enemy(float x, long hp)
    {
        GameObject go = Level.Make("Enemy", x, 0, Level.EnemyLayer);
        go.AddComponent<BoxCollider2D>();
        EnemyHealth enemy = go.AddComponent<EnemyHealth>();
        enemy.hp = hp;
        return enemy;
    }
}
