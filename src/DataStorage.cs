/*
 * Holds a single public integer field, Language, for other components.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataStorage : MonoBehaviour
{
    public int Language;
}
