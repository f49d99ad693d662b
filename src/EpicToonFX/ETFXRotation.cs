/*
 * Spins the object each frame by rotateVector degrees per second, around its local axes or the
 * world axes depending on rotateSpace.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXRotation : MonoBehaviour
    {
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;
        public enum spaceEnum { Local, World };
        public spaceEnum rotateSpace;

        void Start() { }

        void Update()
        {
            if (rotateSpace == spaceEnum.Local)
            {
                // Scaling by deltaTime keeps the turn rate per second steady at any frame rate.
                transform.Rotate(rotateVector * Time.deltaTime);
            }
            else if (rotateSpace == spaceEnum.World)
            {
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
