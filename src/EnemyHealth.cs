using UnityEngine;

/// <summary>
/// An enemy's health. Damage lowers hp, and an enemy at 0 or less is destroyed. PortalOrb's damage
/// is a long, so hp is one too.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public long hp;
    [HideInInspector] public bool TakedDamageOrb;

    private long startHp;

    private void Start()
    {
        // The starting hp is what fullHeal restores.
        startHp = hp;
    }

    public void TakeDamage(long damage)
    {
        hp -= damage;

        if (hp <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void fullHeal()
    {
        hp = startHp;
    }
}
