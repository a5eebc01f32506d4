/*
 * Fades its AudioSource volume linearly with distance to the Player-tagged object, and destroys
 * itself once that object is gone.
 */
using UnityEngine;
using UnityEngine.UI;

public class DinamicTorchSound : MonoBehaviour
{
    private float distance;
    private Transform player;
    private AudioSource source;

    [SerializeField] private float Coeff;
    
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;              
        source = GetComponent<AudioSource>();
    }

    private void LateUpdate()
    {
        if (player != null)
        {
            distance = Vector2.Distance(player.position, transform.position);
        
            // Volume is 1 - distance*Coeff. With Coeff 0.1, 5 units gives 0.5 and 10 units gives
            // 0.
            source.volume = -distance * Coeff + 1f;
        }
        else
        {
            Destroy(gameObject);
        }
       
    }
}
