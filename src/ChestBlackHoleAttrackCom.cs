/*
 * Pulls enemies toward this object. Trigger enter and exit keep enemyList as the set of hit
 * targets currently inside, trigger stay switches the pull on, and Update then drags each listed
 * EnemyCom toward the centre. Entries whose objects are gone or inactive are dropped as Update
 * walks the list. Only EnemyCom instances move; other IHitable entries stay listed untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestBlackHoleAttrackCom : MonoBehaviour
{
    public float atk;
    float startTime;
    bool haveEnemyBeAttracted = false;
    List<Vector3> distanceList;
    List<IHitable> enemyList;
    void Start()
    {
        startTime = MonoSingleton<TimeScaleStatic>.inst.GetGameTime();
        enemyList = new List<IHitable>();
        distanceList = new List<Vector3>();

    }
    void Update()
    {
        if (haveEnemyBeAttracted)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                // Equals(null) also catches destroyed Unity objects; the i-- keeps the loop from
                // skipping the entry that slides into slot i.
                if (enemyList[i].Equals(null) || enemyList[i].GetGameObject() == null || enemyList[i].GetGameObject().activeSelf == false)
                {
                    enemyList.RemoveAt(i);
                    i--;
                    continue;
                }
                if (enemyList[i] is EnemyCom )
                {
                    // The target point is taken in the object layer's local space, the same space
                    // as the enemy's local position.
                    Vector3 targetLocalPosition = GamePanel.GetObjectLayerTransform().InverseTransformPoint(this.transform.position);
                    Vector3 posDistance = targetLocalPosition - enemyList[i].GetLocalPos();
                    // Far enemies step Screen.width*0.75/distance per Update, so the pull grows as
                    // they close in: with a 1080-wide screen, 200 units away gives 4.05 units.
                    // From 50 down to 10 the step is a flat 5, and under 10 they stay put.
                    if (posDistance.magnitude >= 50)
                    {
                        enemyList[i].GetGameObject().transform.localPosition += (posDistance.normalized) * Screen.width * 0.75f / posDistance.magnitude;
                    }
                    else if (posDistance.magnitude < 50 && posDistance.magnitude >= 10)
                    {
                        enemyList[i].GetGameObject().transform.localPosition += (posDistance.normalized) * 5;
                    }
                    continue;
                }
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // The plane's collider never changes the pull state.
        if (collision.CompareTag("Plane"))
        {
            return;
        }
        if (collision.GetComponent<IHitable>() != null)
        {
            haveEnemyBeAttracted = true;
        }
        else if (enemyList.Count == 0)
        {
            haveEnemyBeAttracted = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var targetIhitable = collision.GetComponent<IHitable>();
        // Contains keeps each target listed once, even if it re-enters.
        if (targetIhitable != null && !enemyList.Contains(targetIhitable))
        {
            enemyList.Add(targetIhitable);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        var targetIhitable = collision.GetComponent<IHitable>();
        if (targetIhitable != null && enemyList.Contains(targetIhitable))
        {
            enemyList.Remove(targetIhitable);
        }
    }


}
