/*
 * Advances a damage sprite index on each hit and destroys the block once the index passes the last
 * sprite.
 */
using UnityEngine;

public class BlockHealth : MonoBehaviour
{
    [SerializeField] private int hp;
    [SerializeField] private Sprite[] sprites;
    [SerializeField] private int curSprite;

    public void TakeDamage(int damage)
    {
        // With three sprites and curSprite 0, damage 2 shows sprites[2]; one more point reaches 3
        // and destroys the block.
        curSprite += damage;
        
        if (curSprite >= sprites.Length)
        {
            Destroy(gameObject);
            return;
        }
        
        GetComponent<SpriteRenderer>().sprite = sprites[curSprite];
    }
}
