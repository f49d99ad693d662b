using UnityEngine;

namespace EpicToonFX
{
    public class ETFXPitchRandomizer : MonoBehaviour
    {
        public float randomPercent = 10;

        //Yeah.. that effect where you hear the same sound effect is bugging me.
        void Start()
        {
            // Multiplies the pitch by a random factor. With 10 percent, the new pitch is between
            // 0.9 and 1.1 times the old one.
            transform.GetComponent<AudioSource>().pitch *= 1 + Random.Range(-randomPercent / 100, randomPercent / 100);
        }
    }
}
