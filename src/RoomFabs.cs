/*
 * Asset listing room prefabs, three tiers of boss prefabs, an integer and a string.
 */
using UnityEngine;

[CreateAssetMenu]
public class RoomFabs : ScriptableObject
{
   public GameObject[] rooms;

   public GameObject[] BossesFirstTier;
   public GameObject[] BossesSexondTier;
   public GameObject[] BossesThirdTier;
   
   public int maxInt;
   public string minStr;
}
