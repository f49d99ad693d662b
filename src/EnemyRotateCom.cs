/*
 * Spins the object around z at a speed and direction chosen once in Start, scaled by enemy delta
 * time.
 */
using UnityEngine;
using PririTo;

public class EnemyRotateCom : MonoBehaviour
{
    public float rotateSpeed;
    public bool randomRotateDirection;
    int direction;
    float speed;
    public bool randomRotateSpeedBasedOnRotateSpeed = true;
    void Start()
    {
        if (randomRotateDirection)
        {
            // Range(1, 3) returns 1 or 2: 1 gives direction -1, 2 gives +1.
            int num = UnityEngine.Random.Range(1, 3);
            direction = num % 2 == 1 ? -1 : 1;
        }
        else
        {
            direction = 1;
        }
        if (!randomRotateSpeedBasedOnRotateSpeed)
        {
            // With the flag off, speed is drawn from half to five times rotateSpeed; 10 gives 5 to
            // 50 degrees per second.
            speed = UnityEngine.Random.Range(rotateSpeed / 2f, rotateSpeed * 5f);
        }
        else
        {
            speed = rotateSpeed;
        }
    }

    void Update()
    {
        transform.localEulerAngles = transform.localEulerAngles + Vector3.forward * speed * direction * MonoSingleton<TimeScaleStatic>.inst.GetEnemyTimeDeltaTime();
    }
}
