using UnityEngine;

/// <summary>
/// Keeps its object alive across scene changes.
/// </summary>
public class DontDestroyCom : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
