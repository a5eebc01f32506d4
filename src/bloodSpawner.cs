/*
 * While the "blood" preference is 0, spawns a random number of blood prefabs at random spawn
 * points every StartTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class bloodSpawner : MonoBehaviour {
    [SerializeField] private float time;
    [SerializeField] private float StartTime;
    [SerializeField] private GameObject blood;
    
    [SerializeField] private Transform[] poses;

    [SerializeField] private int min;
    [SerializeField] private int max;
    
    private void FixedUpdate()
    {
        
        // Logs the preference every fixed step.
        print(PlayerPrefs.GetInt("blood"));

        // A missing key reads as 0, so spawning is on by default; BloodSettings writes this key.
        if (PlayerPrefs.GetInt("blood") == 0)
        {
            
        
        time -= Time.fixedDeltaTime;

        if (time <= 0f)
        {
            // The upper bound is exclusive, so min 2 and max 5 yield 2, 3 or 4 drops.
            for (int i = Random.Range(min, max); i > 0; i--)
            {
                Instantiate(this.blood, poses[Random.Range(0, poses.Length)].position, Quaternion.identity);
            }
            
            time = StartTime;
        }
    }}
}
