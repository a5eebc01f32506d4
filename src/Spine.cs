using UnityEngine;

/// <summary>
/// The ult's projectile. It flies along x; CastArrow reverses the speed for a left-facing player.
/// </summary>
public class Spine : MonoBehaviour
{
    public float speed;

    private void FixedUpdate()
    {
        transform.position = new Vector3(transform.position.x + speed * Time.fixedDeltaTime, transform.position.y, transform.position.z);
    }
}
