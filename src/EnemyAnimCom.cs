/*
 * MonoBehaviour whose lifecycle methods are all empty, so it adds no behaviour.
 */
using UnityEngine;
using PririTo;

public class EnemyAnimCom : MonoBehaviour
{
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        
    }
}
