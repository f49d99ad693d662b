/*
 * Keeps a shadow object under a target on a Ground surface and sizes it by the target's height.
 * CreateShadow loads the prefab and wires up the size factor, target and ground. FixedUpdate moves
 * and rescales the shadow whenever both target and ground are set.
 */
using UnityEngine;

public class ShadowCom : MonoBehaviour
{
    #region Paras
    public Vector3 m_defaultScale = Vector3.one;
    const string PROPRETY_SHADOW_PATH = "BallShadow";
    #endregion

    public Ground m_ground;
    float groundLayer;
    public float m_plusValue = 2.5f;
    public Transform m_selfTrans;
    public Transform m_target;

    public void SetGroundLayer(int l)
    {
        groundLayer = l;
    }

    void Awake()
    {
        m_selfTrans = transform;
    }

    private void FixedUpdate()
    {
        if (m_target != null && m_ground != null)
        {
            // X and z follow the target; y is the ground height at the shadow's current position
            // plus 0.01, so the shadow sits just above the surface.
            m_selfTrans.position = new Vector3(m_target.position.x, m_ground.GetYByPos(m_selfTrans.position) + 0.01f, m_target.position.z);
            if (m_target.gameObject.activeInHierarchy)
            {
                // Scale is m_plusValue / (height + 1): with 2.5, a target at ground level gives
                // about 2.5 and one 1.5 above gives about 1.
                transform.localScale = Vector3.one * (1 / (m_target.position.y - transform.position.y + 1) * m_plusValue);
            }
            else
            {
                // Zero scale hides the shadow while the target is inactive.
                transform.localScale = Vector3.zero;
            }
        }
    }

    public static GameObject CreateShadow(float p, Transform t, Ground g)
    {
        var shadow = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, PROPRETY_SHADOW_PATH);
        shadow.GetMissingComponent<ShadowCom>().m_plusValue = p;
        shadow.GetComponent<ShadowCom>().m_target = t;
        shadow.GetComponent<ShadowCom>().m_ground = g;
        return shadow;
    }
}
