/*
 * Dims the Light on this object in a straight line from its starting intensity to zero over life
 * seconds, then removes the Light when killAfterLife is set.
 */
using UnityEngine;

namespace EpicToonFX
{
    public class ETFXLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;
        private Light li;
        private float initIntensity;

        void Start()
        {
            if (gameObject.GetComponent<Light>())
            {
                li = gameObject.GetComponent<Light>();
                initIntensity = li.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Each frame takes off initIntensity times the fraction of life that passed, so
                // with life 0.2 at 60 fps about a twelfth goes per frame.
                li.intensity -= initIntensity * (Time.deltaTime / life);
                if (killAfterLife && li.intensity <= 0)
                {
                    Destroy(gameObject.GetComponent<Light>());
                }
            }
        }
    }
}
