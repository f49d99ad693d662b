/*
 * Runs the blade skill object: BladeCom finds a BladeColliderCom under each blade in Awake, copies
 * its atk into both in Start, and each frame pins its parent to the plane's local position. Each
 * BladeColliderCom damages any IHitable that enters its trigger.
 */
using UnityEngine;
using PririTo;

public class BladeCom : MonoBehaviour
{
    //刀刃1
    public Transform blade1;
    //刀刃2
    public Transform blade2;

    BladeColliderCom blade1Collider;
    BladeColliderCom blade2Collider;

    public Transform plane;

    public float atk;

    void Awake()
    {
        blade1Collider = blade1.GetComponentInChildren<BladeColliderCom>();
        blade2Collider = blade2.GetComponentInChildren<BladeColliderCom>();
    }

    void Start()
    {
        // atk is copied only here, so changing BladeCom.atk after Start does not reach the
        // colliders.
        blade1Collider.atk = atk;
        blade2Collider.atk = atk;
    }

    void Update()
    {
        transform.parent.localPosition = plane.localPosition;
    }
}

public class BladeColliderCom : MonoBehaviour
{
    public float atk;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        IHitable enemy = collision.GetComponent<IHitable>();
        if (enemy != null)
        {
            enemy.BeHit(eHitComType.Blade, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(enemy.GetWorldPos()));
        }
    }
}
