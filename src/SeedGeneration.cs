using UnityEngine;

/// <summary>
/// The level's seed generator. BackToMenu destroys it before the menu loads.
/// </summary>
public class SeedGeneration : MonoBehaviour
{
}
