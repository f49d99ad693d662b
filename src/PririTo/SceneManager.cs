/*
 * Changes scenes in a coroutine. The first scene name replaces the current scenes, and the
 * remaining ones are loaded additively one after another. The coroutine then waits for the cache
 * manager to finish preloading the scene's audio, prefab and UI asset bundles. Progress is one
 * value from 0 to 1: the first 0.7 is spread evenly over the scenes, and the last 0.3 follows the
 * cache's loading progress. isLoadingScene is true while the coroutine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PririTo {
    public class SceneManager : ISceneManager, IMgr {
        public bool isLoadingScene = false;
        public ICacheManager cacheMgr;
        private SceneData currentScene;
        private const float SCENE_PERCENT = 0.7f;
        private const float CACHE_PERCENT = 0.3f;

        public SceneManager (ICacheManager _cacheMgr) {
            cacheMgr = _cacheMgr;
        }
        public void Init () {

        }

        public bool CanSkip () {
            return false;
        }

        public virtual bool IsInited () {
            return true;
        }

        public void ChangeScene (string scene, Action<float> progressCb, Action finishCb) {
            // The string and list overloads supply empty requirement lists, because
            // AddPreLoadAssets iterates all three.
            SceneData sceneData = new SceneData ();
            sceneData.sceneNames.Add (scene);
            sceneData.requireAudios = new List<string> ();
            sceneData.requirePrefabs = new List<string> ();
            sceneData.requireUIs = new List<string> ();
            ChangeScene (sceneData, progressCb, finishCb);
        }
        public void ChangeScene (List<string> scenes, Action<float> progressCb, Action finishCb) {
            SceneData sceneData = new SceneData ();
            for (int i = 0; i < scenes.Count; i++) {
                sceneData.sceneNames.Add (scenes[i]);
            }
            sceneData.requireAudios = new List<string> ();
            sceneData.requirePrefabs = new List<string> ();
            sceneData.requireUIs = new List<string> ();
            ChangeScene (sceneData, progressCb, finishCb);
        }

        public void ChangeScene (SceneData scene, Action<float> progressCb, Action finishCb) {
            SupportBehavior.inst.StartCoroutine (RunLoadMutiScenes (scene, progressCb, finishCb));
        }

        IEnumerator RunLoadMutiScenes (SceneData scene, Action<float> progressCb, Action finishCb) {
            isLoadingScene = true;
            string sceneName = scene.sceneNames[0];
            // Preloading is requested before any scene load begins, and the wait for it comes only
            // after all scenes are loaded.
            AddPreLoadAssets(scene);

            AsyncOperation asyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (sceneName, LoadSceneMode.Single);
            while (!asyncOperation.isDone) {
                if (progressCb != null) {
                    // The first scene fills the first 1/n of the scene share. Example: with 2
                    // scenes and progress 0.5, this reports 0.5 * 0.5 * 0.7 = 0.175.
                    progressCb (asyncOperation.progress * (1.0f / scene.sceneNames.Count) * SCENE_PERCENT);
                }
                yield return new WaitForFixedUpdate ();
            }

            for (int i = 1; i < scene.sceneNames.Count; i++) {
                AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (scene.sceneNames[i], LoadSceneMode.Additive);
                while (!op.isDone) {
                    if (progressCb != null) {
                        // Scene i starts from i/n of the scene share. Example: with 2 scenes and
                        // the second at 0.5, this reports (0.5 + 0.25) * 0.7 = 0.525.
                        progressCb (((i / (float) scene.sceneNames.Count) + (op.progress * (1.0f / scene.sceneNames.Count))) * SCENE_PERCENT);
                    }
                    yield return new WaitForFixedUpdate ();
                }
            }

            //load asset
            while (cacheMgr.IsLoadingAsset ()) {
                if (progressCb != null) {
                    // Cache progress is mapped onto 0.7 to 1.0; a cache progress of 0.5 reports
                    // 0.85.
                    progressCb (cacheMgr.GetLoadingProgress () * CACHE_PERCENT + SCENE_PERCENT);
                }
                yield return new WaitForFixedUpdate ();
            }

            isLoadingScene = false;
            if (finishCb != null)
                finishCb ();
        }

        private void AddPreLoadAssets (SceneData scene) {
            // All three asset types are always present in the dictionary, even when their lists
            // are empty.
            Dictionary<eAssetType, List<string>> dict = new Dictionary<eAssetType, List<string>> ();
            dict.Add (eAssetType.Audio, new List<string> ());
            dict.Add (eAssetType.Prefab, new List<string> ());
            dict.Add (eAssetType.UI, new List<string> ());

            for (int i = 0; i < scene.requireAudios.Count; i++) {
                dict[eAssetType.Audio].Add (scene.requireAudios[i]);
            }
            for (int i = 0; i < scene.requirePrefabs.Count; i++) {
                dict[eAssetType.Prefab].Add (scene.requirePrefabs[i]);
            }
            for (int i = 0; i < scene.requireUIs.Count; i++) {
                dict[eAssetType.UI].Add (scene.requireUIs[i]);
            }
            Mgr.cacheMgr.PreLoadAssetBundle (dict);

        }

        public void Dispose () {
        }
    }
}
