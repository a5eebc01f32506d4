/*
 * On start, spawns a random first-tier boss prefab at this spawner's position; other tiers spawn
 * nothing.
 */
using UnityEngine;

public class BossSpawner : MonoBehaviour
{
    public RoomFabs bosses;

    [SerializeField] private tiers Tier;
    
    private void Start()
    {
        if (Tier == tiers.first)
        {
            // Integer Random.Range excludes the upper bound, so i is always a valid index.
            int i = Random.Range(0, bosses.BossesFirstTier.Length);
            
            Instantiate(bosses.BossesFirstTier[i], transform.position, Quaternion.identity);
        }
    }
    
    enum tiers
    {
        first,
        second,
        third,
        fourth,
        fifth,
    }
}
