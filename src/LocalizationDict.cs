/*
 * Asset holding two multi-line string arrays, Ru and En, edited in the inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizationDict", menuName = "Scriptable Objects/LocalizationDict")]
public class LocalizationDict : ScriptableObject
{
   [TextArea]public string[] Ru;
   [TextArea] public string[] En;
}
