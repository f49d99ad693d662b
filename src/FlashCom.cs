/*
 * Draws a lightning beam from the from transform to a hittable target with a LineRenderer, and
 * damages the target through it. Every frame, the end nodes and end sprites follow both objects.
 * Every 0.05 game seconds, the inner nodes are re-jittered, both end sprites get a random spin and
 * the target takes one hit. The beam destroys itself once the target is gone or cannot be hit.
 */
using UnityEngine;
using static Mgr;
using PririTo;

public class FlashCom : MonoBehaviour
{
    public Transform from;
    public IHitable to;
    public GameObject hitPoint;
    public GameObject startPoint;
    public float atk;

    private LineRenderer lineRender;
    /// <summary>
    /// Polyline nodes: index 0 is the source, the last index is the target, and the ones between
    /// are jittered points.
    /// </summary>
    private Vector3[] positions;
    private float lastRefreshSec;
    private float ballRadius;

    private const float REFRESH_SEC = 0.05f;
    public int vectorCount = 6;

    void Start()
    {
        gameObject.layer = LayerMask.NameToLayer("Game");
        hitPoint = transform.Find("hitpoint").gameObject;
        // Start runs after FlashFactory has assigned from and to, so the target's scale can be
        // read here.
        hitPoint.transform.localScale = to.GetLocalScale() * 1.8f;
        startPoint = transform.Find("startpoint").gameObject;
        positions = new Vector3[vectorCount];
        lineRender = GetComponent<LineRenderer>();
        lineRender.positionCount = vectorCount;
        Keyframe kf1 = new Keyframe(0, 0.5f);//闪电头部的线宽为0.5
        Keyframe kf2 = new Keyframe(0.1f, 1f);
        // With vectorCount 6, this key sits at 0.2, and the curve holds width 1 from there to the
        // end of the line.
        Keyframe kf3 = new Keyframe(1f / (vectorCount - 1), 1);//闪电尾部的线宽为1
        lineRender.widthCurve = new AnimationCurve(new Keyframe[3] { kf1, kf2, kf3 });
        RefreshFlash();
    }
    void Update()
    {
        // A missing or destroyed target is checked before it is asked whether it can be hit.
        if (UnityUtils.IsNull(to) || !to.CanHit())
        {
            to = null;
            Destroy(this.gameObject);
            return;
        }
        positions[0] = GetFromPoint();
        positions[vectorCount - 1] = GetToPos();
        // lastRefreshSec starts at 0, so the first tick comes once game time reaches 0.05. There
        // is at most one tick per frame, so long frames give fewer than 20 hits per game second.
        if (TimeScaleStatic.inst.GetGameTime() - lastRefreshSec >= REFRESH_SEC)
        {
            lastRefreshSec = TimeScaleStatic.inst.GetGameTime();
            RefreshFlash();
            RefreshStartPoint();
            RefreshHitPoint();
            to.BeHit(eHitComType.Flash, atk, GamePanel.GetEffectLayerTransform().InverseTransformPoint(GetToPos()));
        }
        startPoint.transform.position = from.position;
        hitPoint.transform.position = to.GetWorldPos();
        lineRender.SetPositions(positions);
    }

    private Vector3 GetToPos()
    {
        return to.GetWorldPos();
    }
    private Vector3 GetFromPoint()
    {
        return from.position;
    }
    private void RefreshFlash()
    {
        PutFlashNodeToPos(1, vectorCount - 1, GetFromPoint(), GetToPos());
        positions[0] = GetFromPoint();
        positions[vectorCount - 1] = GetToPos();
    }
    private void RefreshHitPoint()
    {
        hitPoint.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
    }
    private void RefreshStartPoint()
    {
        startPoint.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0f, 360f));
    }
    private void PutFlashNodeToPos(int start, int end, Vector3 startPos, Vector3 endPos)
    {
        // end is exclusive. With start 1 and end 5, the line is cut into 5 parts, and nodes 1 to 4
        // land at 1/5 to 4/5 of the way, each moved up to half a part's length. For example, from
        // x 0 to x 100, node 1 is at x 20, give or take 10.
        Vector3 segment = (endPos - startPos) / (end - start + 1);
        int step = 1;
        float jitterRadius = segment.magnitude / 2;
        for (int i = start; i < end; i++)
        {
            Vector2 random = Random.insideUnitCircle;
            // The jitter is in x and y only, so the inner nodes stay on the line's plane.
            positions[i] = startPos + step * segment + new Vector3(random.x, random.y, 0) * jitterRadius;
            step++;
        }
    }
}
