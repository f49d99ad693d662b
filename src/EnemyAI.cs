/*
 * Base enemy behavior that holds the enemy body. Subclasses override Start and Update, and
 * ChasePlane points the body at a random object tagged Plane.
 */
using UnityEngine;

public class EnemyAI
{
    protected EnemyCom body;
    public EnemyAI(EnemyCom e)
    {
        body = e;
    }

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }

    public void ChasePlane()
    {
        var planes = GameObject.FindGameObjectsWithTag("Plane");
        if (planes.Length > 0)
        {
            // Integer Random.Range excludes the upper bound, so every index it returns is valid.
            var p = planes[Random.Range(0, planes.Length)].transform;
            body.FlyToDir(p);
        }
        else
        {
            // With no plane in the scene, the body still gets a FlyToDir call, with null as the
            // target.
            body.FlyToDir(null);
        }
        
    }
}
