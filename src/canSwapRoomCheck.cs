/*
 * Holds one public CanSwap flag; this component never changes it itself.
 */
using UnityEngine;

public class canSwapRoomCheck : MonoBehaviour
{
   public bool CanSwap;
}
