/*
 * Plays looping music and short pooled sounds through AudioSources parented under a persistent
 * soundRoot object, with one persistent AudioListener. Clips come synchronously from Resources
 * through the asset manager. GetClip's callback has therefore already run by the time the line
 * after it checks whether anything was registered. Music sources and first-time sound sources
 * share the musicSources dictionary, keyed by clip name; later plays of a sound spawn from a
 * PoolManager pool named after the clip. Per-name play times in soundPlayTime throttle repeats,
 * and every source takes the shared audioVol.
 */
using System.Collections.Generic;
using UnityEngine;
namespace PririTo
{
    public class AudioManager : IAudioManager, IMgr
    {
        /// <summary>
        /// Minimum gap in seconds between two plays of the same sound name. MAX_SOUND_POOL_SIZE is
        /// the cap passed to each sound pool.
        /// </summary>
        public const float SOUND_CD = 0.1f;
        public const int MAX_SOUND_POOL_SIZE = 5;
        private IAssetManager assetMgr;
        private ISaveManager saveMgr;
        private GameObject ear;
        private GameObject soundRoot;

        private float audioVol = 1.0f;
        /// <summary>
        /// Keyed by clip name. A name already present makes PlayMusic do nothing, so the same track
        /// is not started twice until StopMusic removes it.
        /// </summary>
        private Dictionary<string, AudioSource> musicSources = new Dictionary<string, AudioSource>();
        private Dictionary<string, float> soundPlayTime = new Dictionary<string, float>();

        public AudioManager(IAssetManager _assetMgr, ISaveManager _saveMgr)
        {
            assetMgr = _assetMgr;
            saveMgr = _saveMgr;
        }

        public bool playSound = true;

        /// <summary>
        /// Init must run before PlayMusic or PlaySound, because both parent new objects under
        /// soundRoot.
        /// </summary>
        public void Init()
        {
            // The objects are found by name so a second Init does not make a second listener. In
            // that case the existing ones are taken over.
            ear = GameObject.Find("ear");
            if (ear == null)
            {
                ear = new GameObject("ear");
                ear.transform.position = Vector3.zero;
                ear.AddComponent<AudioListener>();
                ear.AddComponent<DontDestroyCom>();
            }

            soundRoot = GameObject.Find("soundRoot");
            if (soundRoot == null)
            {
                soundRoot = new GameObject("soundRoot");
                soundRoot.transform.position = Vector3.zero;
                soundRoot.AddComponent<DontDestroyCom>();
            }
        }
        public bool CanSkip()
        {
            return false;
        }
        public bool IsInited()
        {
            return assetMgr.IsInited() && saveMgr.IsInited();
        }

        public void Dispose()
        {
            GameObject.Destroy(ear);
            GameObject.Destroy(soundRoot);
        }

        private void RefreshVol()
        {
        }

        public void PlayMusic(string name, float vol)
        {
            if (!playSound)
            {
                return;
            }
            RefreshVol();
            if (!musicSources.ContainsKey(name))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(soundRoot.transform, false);
                AudioSource musicSource = go.AddComponent<AudioSource>();
                musicSource.Stop();
                GetClip(name, (clip) =>
                {
                    musicSource.clip = clip;
                    musicSource.loop = GetIsLoop(name);
                    musicSource.volume = audioVol;
                    musicSource.Play();
                    // The source is registered only if the clip loads.
                    musicSources.Add(name, musicSource);
                });
                // A missing clip registers nothing, so its object is destroyed again.
                if (!musicSources.ContainsKey(name))
                {
                    GameObject.Destroy(go);
                }
            }
        }

        /// <summary>
        /// Calls cb immediately, and only when the clip was found and cb is not null; otherwise
        /// nothing is called.
        /// </summary>
        private void GetClip(string name, System.Action<AudioClip> cb)
        {
            AudioClip clip = assetMgr.LoadFromResource<AudioClip>(eAssetType.Audio, name);
            if (clip != null && cb != null)
            {
                cb(clip);
            }
        }

        private bool GetIsLoop(string name)
        {
            return true;
        }

        /// <summary>
        /// NotNull also catches a source whose GameObject was already destroyed, and the dictionary
        /// entry is removed either way. Because first-time sounds register here too, a sound can be
        /// stopped by its name as well.
        /// </summary>
        public void StopMusic(string name)
        {
            if (musicSources != null && musicSources.ContainsKey(name))
            {
                if (UnityUtils.NotNull(musicSources[name]))
                {
                    musicSources[name].Stop();
                    GameObject.Destroy(musicSources[name].gameObject);
                }
                musicSources.Remove(name);
            }
        }
        public void SetEnable(bool flag)
        {
            playSound = flag;
        }
        /// <summary>
        /// A call is dropped when sound is disabled or when the same name played less than SOUND_CD
        /// seconds ago. The first play of a name builds an inactive template, turns it into a pool
        /// of at most MAX_SOUND_POOL_SIZE and plays a spawned copy. Later plays spawn from that
        /// pool.
        /// </summary>
        public void PlaySound(string name, float vol, bool autoDestroy = true)
        {
            if (!playSound)
            {
                return;
            }
            RefreshVol();
            if (!IsSoundCDOK(name))
            {
                return;
            }
            if (!PoolManager.inst.HasPool(name))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(soundRoot.transform, false);
                AudioSource templateSource = go.AddComponent<AudioSource>();
                GetClip(name, (clip) =>
                {
                    templateSource.clip = clip;
                    go.SetActive(false);
                    PoolManager.inst.AddPool(name, templateSource.gameObject, MAX_SOUND_POOL_SIZE);
                    var t = PoolManager.inst.Spawn(name);
                    t.name = name;
                    t.gameObject.SetActive(true);
                    AudioSource spawnedSource = t.gameObject.GetComponent<AudioSource>();
                    spawnedSource.volume = audioVol;
                    // The spawned source replaces any entry of the same name in the shared
                    // dictionary, a music source included.
                    if (musicSources.ContainsKey(name))
                    {
                        musicSources.Remove(name);
                    }
                    musicSources.Add(name, spawnedSource);
                    // DestroyImmediate removes any carried-over AutoDestroyCom within this call,
                    // so it is gone before the autoDestroy branch looks for the component.
                    if (t.GetComponent<AutoDestroyCom>() != null)
                    {
                        GameObject.DestroyImmediate(t.GetComponent<AutoDestroyCom>());
                    }
                    if (autoDestroy)
                    {
                        var autoCom = t.gameObject.GetMissingComponent<AutoDestroyCom>();
                        autoCom.duration = clip.length;
                        autoCom.Reset();
                    }
                    t.GetComponent<AudioSource>().Play();
                    AddSoundPlayTime(name, Time.time);
                });
                // A missing clip makes no pool, so its object is destroyed again.
                if (!PoolManager.inst.HasPool(name))
                {
                    GameObject.Destroy(go);
                }
                return;
            }
            else
            {
                // This path takes the duration from the pooled source's own clip, sets the volume
                // after Play, and leaves musicSources unchanged.
                var go = PoolManager.inst.Spawn(name).gameObject;
                go.name = name;
                go.SetActive(true);
                go.GetComponent<AudioSource>().Play();
                go.GetComponent<AudioSource>().volume = audioVol;
                AddSoundPlayTime(name, Time.time);
                if (autoDestroy)
                {
                    var autoCom = go.GetMissingComponent<AutoDestroyCom>();
                    autoCom.duration = go.GetComponent<AudioSource>().clip.length;
                    go.GetComponent<AutoDestroyCom>().Reset();
                }
            }
        }

        public void AddSoundPlayTime(string s, float t)
        {
            if (soundPlayTime.ContainsKey(s))
            {
                soundPlayTime[s] = t;
            }
            else
            {
                soundPlayTime.Add(s, t);
            }
        }

        /// <summary>
        /// True when the name has never played, or its last play is more than SOUND_CD ago. For
        /// example, after a play at 2.00 s: at 2.05 s the test 2.10 &lt; 2.05 is false and the
        /// sound is dropped; at 2.15 s it plays.
        /// </summary>
        public bool IsSoundCDOK(string s)
        {
            return !soundPlayTime.ContainsKey(s) ? true : (soundPlayTime[s] + SOUND_CD < Time.time);
        }

        /// <summary>
        /// Applies to every active AudioSource in the scene, not only those this manager created,
        /// and is kept for sources made later.
        /// </summary>
        public virtual void SetVol(float v)
        {
            audioVol = v;
            foreach (AudioSource a in GameObject.FindObjectsOfType<AudioSource>())
            {
                a.volume = audioVol;
            }
        }

        public float GetVol()
        {
            return audioVol;
        }

    }
}
