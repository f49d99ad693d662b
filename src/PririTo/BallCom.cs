/*
 * Moves a ball through three states. While Flying it is placed each frame on its current Radar
 * path at the elapsed path time; while Rolling it slides horizontally and slows; Stop leaves it
 * alone. Each frame measures the real velocity from the displacement. When the ball drops below
 * ground height plus radius, Rebound scales that velocity by m_loss and either launches a new
 * flight or ends in rolling or stopping. Callbacks report ground contact and, once per path,
 * reaching half the path's time.
 */
using System;
using UnityEngine;
namespace PririTo
{
    public class BallCom : MonoBehaviour
    {
        public enum BallState
        {
            Flying,
            Rolling,
            Stop
        }
        public static float m_radius = 0.05f;
        /// <summary>
        /// Per-axis factors applied to the velocity on each ground contact; a fall at -5 leaves
        /// -3.5 vertically.
        /// </summary>
        public Vector3 m_loss = new Vector3(0.6f, 0.7f, 0.6f);

        public float GRAVITY = 10;

        public BallState m_ballState = BallState.Stop;

        public Vector3 m_targetPos;

        /// <summary>
        /// Becomes null once a bounce is too weak to continue; the Flying branch reads it every
        /// frame.
        /// </summary>
        public Radar m_currentPath;

        Vector3 m_lastPos;
        float m_pathStartTime;

        protected Vector3 m_averSpeed;
        /// <summary>
        /// Offset in seconds into the current path, set from FlyTo's startTime and added to the
        /// time since m_pathStartTime.
        /// </summary>
        private float m_timePlus;

        public int groundLayer = 0;

        protected System.Action<Vector3> falldownCallback;
        protected System.Action<Vector3> turndownCallback;
        public Radar lastTurndownRadar;

        protected virtual void Update()
        {
            if (m_ballState != BallState.Stop)
            {
                if (m_ballState == BallState.Flying)
                {
                    transform.position = m_currentPath.GetPointAt(Time.time - GetPathStartTime() + m_timePlus);
                }
                else if (m_ballState == BallState.Rolling)
                {
                    // The ball moves by 0.9 of the measured speed, and that move is measured again
                    // below, so speed shrinks about 10% a frame: 1.0, 0.9, 0.81. It stops once the
                    // squared speed is under 0.1, roughly 0.32 units per second.
                    transform.position += new Vector3(m_averSpeed.x * 0.9f, 0, m_averSpeed.z * 0.9f) * Time.deltaTime;
                    if (m_averSpeed.sqrMagnitude < 0.1f)
                    {
                        m_ballState = BallState.Stop;
                    }
                }
                // The velocity comes from the real displacement, so Rebound and Rolling work with
                // whatever the path or the roll actually did. A paused frame (zero deltaTime) keeps
                // the last velocity instead of dividing by zero.
                if (Time.deltaTime > 0)
                {
                    m_averSpeed = (transform.position - m_lastPos) / Time.deltaTime;
                }
                m_lastPos = transform.position;

                // The ground point is found on groundLayer; adding m_radius keeps the ball's
                // centre one radius above it.
                float y = transform.position.GetGroundPos(groundLayer).y + m_radius;
                if (transform.position.y < y)
                {
                    Rebound(y);
                    if (falldownCallback != null)
                    {
                        falldownCallback(transform.position);
                    }
                }

                // Fires once per path, when the elapsed path time reaches half the full time; for
                // a 2 s path that is at 1 s. lastTurndownRadar blocks repeats for the same Radar
                // object.
                if (m_currentPath != null && lastTurndownRadar != m_currentPath && m_currentPath.GetFullTime() / 2 - (Time.time - GetPathStartTime() + m_timePlus) <= 0)
                {
                    lastTurndownRadar = m_currentPath;
                    if (turndownCallback != null)
                    {
                        turndownCallback(transform.position);
                    }
                }
            }
        }

        private void Rebound(float y)
        {
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
            m_averSpeed = new Vector3(
                m_averSpeed.x * m_loss.x,
                m_averSpeed.y * m_loss.y,
                m_averSpeed.z * m_loss.z
            );

            // Vertical speed after the loss factor; at impact it is normally negative.
            var fspd = m_averSpeed.y;

            // Below 0.2 the bounce ends. The horizontal speed then chooses between rolling and
            // stopping, using the same 0.1 squared threshold as the Rolling branch.
            if (Mathf.Abs(fspd) < 0.2f)
            {
                m_currentPath = null;
                if (new Vector2(m_averSpeed.x, m_averSpeed.z).sqrMagnitude < 0.1f)
                {
                    m_ballState = BallState.Stop;
                }
                else
                {
                    m_ballState = BallState.Rolling;
                }
            }
            else
            {
                // Flight time for a bounce that leaves with the mirrored vertical speed is
                // -2*vy/g. With vy -3.5 and GRAVITY 10 this gives 0.7 s, and the target lies the
                // horizontal velocity times 0.7 s away, at the same height.
                var fsec = -2.0f * fspd / GRAVITY;

                var targetPos = new Vector3(transform.position.x + (m_averSpeed * fsec).x, y, transform.position.z + (m_averSpeed * fsec).z);

                FlyTo(targetPos, fsec);
            }
        }
        /// <summary>
        /// Computes the same bounce arc from a given start and velocity without touching the ball's
        /// state; spd.y must be negative for the flight time to be positive.
        /// </summary>
        public Radar GetRebound(Vector3 start, Vector3 spd, float g)
        {
            var y = start.y;
            var fspd = spd.y;

            var fsec = -2.0f * fspd / g;

            var targetPos = new Vector3(start.x + (spd * fsec).x, y, start.z + (spd * fsec).z);

            return new Radar(start, targetPos, fsec, g);
        }

        public Vector3 GetTargetPos()
        {
            return m_targetPos;
        }

        /// <summary>
        /// Durations below 0.01 s are raised to 0.01, so a path never lasts zero time. startTime
        /// begins the path partway through, and the ball jumps to that point at once.
        /// </summary>
        public void FlyTo(Vector3 p, float sec, float startTime = 0)
        {
            sec = Mathf.Clamp(sec, 0.01f, float.MaxValue);
            m_ballState = BallState.Flying;
            m_targetPos = p;
            m_currentPath = new Radar(transform.position, p, sec, GRAVITY);
            m_pathStartTime = Time.time;
            this.m_timePlus = startTime;
            transform.position = m_currentPath.GetPointAt(m_timePlus);
        }

        public float GetCurrentTime()
        {
            if (m_currentPath != null)
            {
                return GetRadarPercent() * GetFullTime();
            }
            return 0;
        }

        /// <summary>
        /// Needs a current path; after a bounce ends, m_currentPath is null.
        /// </summary>
        public float GetTimeAtY(float y)
        {
            return m_currentPath.GetSecAroundY(y);
        }

        public float GetFullTime()
        {
            if (m_currentPath != null)
            {
                return m_currentPath.GetFullTime();
            }
            return 0;
        }

        public float GetPathStartTime()
        {
            return m_pathStartTime;
        }

        /// <summary>
        /// Not clamped, so after the path's end it exceeds 1. GetCurrentTime multiplies it back by
        /// the full time, which gives the elapsed path time.
        /// </summary>
        public float GetRadarPercent()
        {
            if (m_currentPath != null)
            {
                return (Time.time - GetPathStartTime() + m_timePlus) / m_currentPath.GetFullTime();
            }
            return 0;
        }

        private void OnDestroy()
        {
        }
    }
}
