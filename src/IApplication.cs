/*
 * Holds a prefab reference set in the Inspector and has no behaviour of its own.
 */
using UnityEngine;

public class IApplication : MonoBehaviour
{
    public GameObject appPrefab;
}
