using UnityEngine;

/// <summary>
/// The teleport effect. Portal sets doing on each teleport.
/// </summary>
public class voidEffect : MonoBehaviour
{
    public bool doing;
}
