/*
 * Spawns named visual effects through the shared pool manager. The first time a name is used, the
 * effect asset is loaded from resources and becomes the pool entry for that name. Later calls for
 * the same name only spawn from the pool, and DestroyEffect returns instances to the pool by their
 * name.
 */
using System;
using UnityEngine;

namespace PririTo {
    public class EffectManager : IEffectManager, IMgr {
        private IAssetManager assetMgr;

        public EffectManager (IAssetManager _assetMgr) {
            assetMgr = _assetMgr;
        }
        public void Init () {

        }
        public bool CanSkip () {
            return false;
        }
        public bool IsInited () {
            return assetMgr.IsInited ();
        }

        public void Dispose () {
        }

        public void CreateEffect (string name, Vector3 pos, bool autoDestroy, float duation = 2) {
            // On the first use of a name, if the asset fails to load, GetEffect skips the
            // callback, so nothing is pooled or spawned.
            if (!Singleton<PoolManager>.inst.HasPool (name)) {
                GetEffect (name, ((eff) => {
                    if (autoDestroy) {
                        eff.GetMissingComponent<AutoDestroyCom> ().duration = duation;
                    }
                    Singleton<PoolManager>.inst.AddPool (name, eff);
                    eff.SetActive (false);
                    Transform t = Singleton<PoolManager>.inst.Spawn (name);
                    t.name = name;
                    t.position = pos;
                }));
            } else {
                GameObject eff = Singleton<PoolManager>.inst.Spawn (name).gameObject;
                eff.name = name;
                eff.SetActive (true);
                eff.transform.position = pos;
                if (autoDestroy) {
                    eff.GetMissingComponent<AutoDestroyCom> ().duration = duation;
                }
            }
        }

        public void GetEffect (string name, Action<GameObject> cb) {
            GameObject eff = assetMgr.LoadFromResource<GameObject> (eAssetType.Effect, name);
            if (eff != null && cb != null) {
                cb (eff);
            }
        }

        public void DestroyEffect (GameObject obj) {
            // Only objects whose name matches a pool are returned to it; CreateEffect sets each
            // spawned object's name to the pool name so this lookup works.
            if (Singleton<PoolManager>.inst.HasPool (obj.name)) {
                Singleton<PoolManager>.inst.Despawn (obj.transform);
            }
        }
    }
}
