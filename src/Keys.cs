/*
 * Asset holding four key bindings: left, right, space and sit.
 */
using UnityEngine;

[CreateAssetMenu]
public class Keys : ScriptableObject
{
   public KeyCode left;
   public KeyCode right;
   public KeyCode space;
   public KeyCode sit; 
}
