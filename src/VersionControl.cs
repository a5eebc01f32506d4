/*
 * Asset holding two version strings, CurrentVersion and VersionInDrive.
 */
using UnityEngine;

[CreateAssetMenu]
public class VersionControl : ScriptableObject
{
    public string CurrentVersion;
        
    public string VersionInDrive;
}
