/*
 * Builds and owns the UGUI hierarchy and the list of open panels. Init reuses an existing UIRoot
 * or, for the UGUI type, creates a root with a camera-space canvas, a scaler or size follower,
 * UIRoot, a raycaster and an event system. Add<T> and AddLuaPanel instantiate a prefab from the
 * cache or Resources under UIRoot, give it its own overriding Canvas with a sort order two above
 * the last new panel, and record it in m_currentUI; Get and Close find panels by type or Lua name.
 * One shared dim mask sits one sort step below the newest masked panel and is destroyed when none
 * remain.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace PririTo {
    public class UIManager : IUIManager, IMgr {

        /// <summary>
        /// Used by Add(string) for the Resources fallback and by IsInited to wait for asset
        /// readiness.
        /// </summary>
        IAssetManager assetMgr;
        /// <summary>
        /// Checked first when instantiating a prefab by its lowercased name.
        /// </summary>
        ICacheManager cacheMgr;

        /// <summary>
        /// Top of the UI hierarchy; IsInited reads its RectTransform size.
        /// </summary>
        public GameObject root;
        public GameObject uiRoot;
        /// <summary>
        /// The one shared dim overlay, or null when no panel has a mask.
        /// </summary>
        public GameObject mask;
        public eUIType uiType;
        public eUIMatchType matchType;
        public Camera uiCam;

        /// <summary>
        /// Open panels in the order added. Add&lt;T&gt; reuses an open instance of T, so it holds
        /// at most one panel per type added that way; Lua panels are told apart by name.
        /// </summary>
        public List<UIObject> m_currentUI = new List<UIObject>();

        public UIManager(IAssetManager _assetMgr, ICacheManager _cacheMgr, eUIType _uiType, eUIMatchType _matchType) {
            this.assetMgr = _assetMgr;
            this.cacheMgr = _cacheMgr;
            this.uiType = _uiType;
            this.matchType = _matchType;
        }

        public void Init() {
            // An object already named UIRoot is reused with the root and camera above it, and
            // nothing is built. Only the UGUI type builds a root.
            this.uiRoot = GameObject.Find("UIRoot");
            if (this.uiRoot == null) {
                if (this.uiType == eUIType.UGUI) {
                    this.CreateUGUIRoot();
                }
            } else {
                // transform.root climbs to the topmost ancestor, and the camera is searched among
                // that object's children.
                this.root = this.uiRoot.transform.root.gameObject;
                this.uiCam = this.root.GetComponentInChildren<Camera>();
            }
        }

        /// <summary>
        /// Last sort order handed out; each new panel without its own layer gets two more, so the
        /// first gets 2 and the next 4, leaving the odd order below each panel for the mask.
        /// </summary>
        private int currentUILayer;

        /// <summary>
        /// The uiRoot check comes before root is read, so a missing UI tree returns false instead
        /// of reading root. The size test uses exact float equality, so this waits until the root
        /// reports exactly APP_WIDTH by APP_HEIGHT.
        /// </summary>
        public bool IsInited() {
            return  this.assetMgr.IsInited() &&
                    this.uiRoot != null && 
                    this.root.GetComponent<RectTransform>().sizeDelta.x == Const.APP_WIDTH &&
                    this.root.GetComponent<RectTransform>().sizeDelta.y == Const.APP_HEIGHT;
        }

        public bool CanSkip() {
            return false;
        }

        public void Dispose() { }

        public Camera GetUICam() {
            return this.uiCam;
        }

        /// <summary>
        /// Order matters: the canvas step creates the UI camera stored in uiCam, which AddCanvas
        /// later gives to every panel canvas, and UIRoot is built after the canvas exists.
        /// </summary>
        private void CreateUGUIRoot() {
            this.root = new GameObject("UI");
            this.root.Reset();
            this.root.AddComponent<DontDestroyCom>();
            this.CreateCanvas(this.root);
            // Default uses Unity's CanvasScaler; every other match type uses UGUIWHScaleCom in
            // both mode.
            if(this.matchType == eUIMatchType.Default) {
                this.CreateCanvasScaler(this.root);
            } else {
                this.CreateCanvasFollow(this.root);
            }
            this.CreateRoot(this.root);
            this.CreateGraphicRay(this.root);
            this.CreateEventSystem(this.root);
        }

        private Canvas CreateCanvas(GameObject r) {
            Canvas c = r.AddComponent<Canvas>();
            // Screen Space - Camera renders the canvas through the camera built in
            // CreateUGUICamera at plane distance 100.
            c.renderMode = RenderMode.ScreenSpaceCamera;
            c.worldCamera = this.CreateUGUICamera(r);
            c.planeDistance = 100;
            c.sortingOrder = 0;
            // Only the root's layer is set here; objects added later get the UI layer in
            // CreateRoot or AddToRoot.
            r.layer = LayerMask.NameToLayer("UI");
            c.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(Const.APP_WIDTH, Const.APP_HEIGHT);

            return c;
        }

        /// <summary>
        /// Builds the camera as a child of the root and stores it in uiCam as a side effect. Tagged
        /// MainCamera, it is one that Camera.main can return; it renders the UI and Game layers
        /// over solid black.
        /// </summary>
        private Camera CreateUGUICamera(GameObject r) {
            GameObject cam = new GameObject("UICamera");
            cam.transform.SetParent(r.transform, false);
            cam.Reset();
            cam.tag = "MainCamera";
            cam.transform.localPosition = new Vector3(0, 0, -1000);

            Camera camComponent = cam.AddComponent<Camera>();
            this.uiCam = camComponent;
            camComponent.cullingMask = LayerMask.GetMask("UI", "Game");
            camComponent.clearFlags = CameraClearFlags.SolidColor;
            camComponent.backgroundColor = Color.black;
            camComponent.orthographic = true;
            camComponent.orthographicSize = 5.0f;
            return camComponent;
        }

        /// <summary>
        /// Scales against the APP_WIDTH by APP_HEIGHT reference with match 0, so scaling follows
        /// screen width only: a screen twice the reference width doubles the UI whatever its
        /// height.
        /// </summary>
        private void CreateCanvasScaler(GameObject root) {
            CanvasScaler cs = root.AddComponent<CanvasScaler>();
            cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            cs.referenceResolution = new Vector2(Const.APP_WIDTH, Const.APP_HEIGHT);
            cs.matchWidthOrHeight = 0f;
            cs.scaleFactor = 1f;
            cs.referencePixelsPerUnit = 100f;
        }

        private void CreateCanvasFollow(GameObject root) {
            var com = root.AddComponent<UGUIWHScaleCom>();
            com.mode = eUGUIRectTransformScaleMode.both;
        }

        /// <summary>
        /// UIRoot is sized to the current screen in pixels, not to the app reference size.
        /// </summary>
        private void CreateRoot(GameObject r) {
            this.uiRoot = new GameObject("UIRoot");
            this.uiRoot.layer = LayerMask.NameToLayer("UI");
            RectTransform rt = this.uiRoot.AddComponent<RectTransform>();
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            this.uiRoot.transform.SetParent(r.transform);
            this.uiRoot.Reset();
        }

        /// <summary>
        /// Reversed graphics are skipped and no 2D or 3D objects block, so only UI graphics decide
        /// what the root canvas hits.
        /// </summary>
        private void CreateGraphicRay(GameObject r) {
            GraphicRaycaster gr = r.AddComponent<GraphicRaycaster>();
            gr.ignoreReversedGraphics = true;
            gr.blockingObjects = GraphicRaycaster.BlockingObjects.None;
        }

        /// <summary>
        /// This is the only place an EventSystem is made; the existing-UIRoot path in Init makes
        /// none.
        /// </summary>
        private void CreateEventSystem(GameObject r) {
            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();
            eventSystem.AddComponent<StandaloneInputModule>();
            eventSystem.transform.SetParent(r.transform);
        }

        /// <summary>
        /// If a panel of exactly type T is already open (a subclass does not match), it is shown
        /// again and returned without loading anything.
        /// </summary>
        public T Add<T>() where T : UIObject, new() {
            for (int i = 0; i < this.m_currentUI.Count; i++) {
                if (m_currentUI[i].GetType() == typeof(T)) {
                    m_currentUI[i].Show();
                    return (T)m_currentUI[i];
                }
            }

            // The new T is used here to build the prefab name and read its sort layer before Init
            // runs.
            T uiObj = new T();
            // The prefab name is the type's full name, lowercased in Add(string). For example,
            // PririTo.ShopPanel is loaded as pririto.shoppanel.
            GameObject tempGO = this.Add(uiObj.GetType().ToString());
            // In-effects from the UI config are pushed onto the new object before its canvas is
            // added and before Init.
            UIConfigData uiConfigData = UIConfig.GetUIConfig<T>();
            if (uiConfigData != null && uiConfigData.m_inEffects.Count > 0) {
                UIPanelTweenCtrl.PushTweenInHandler(tempGO, uiConfigData.m_inEffects);
            }
            
            // A panel reporting -1 has no fixed layer and takes the next order: with
            // currentUILayer at 4 it gets 6 and the counter becomes 6. A fixed layer is used as is
            // and leaves the counter alone.
            int wantSortLayer = uiObj.GetCurrentSortLayer();
            if(uiObj.GetCurrentSortLayer() == -1) {
                wantSortLayer = currentUILayer += 2;
                uiObj.SetCurrentSortLayer(wantSortLayer);
            }
            this.AddCanvas (tempGO, wantSortLayer);

            // m_go must be set before Init, because Init reads it; UILuaPanel fetches its
            // component from m_go.
            uiObj.m_go = tempGO;
            uiObj.Init();
            this.m_currentUI.Add(uiObj);
            return uiObj;
        }

        /// <summary>
        /// Each panel gets its own canvas with overrideSorting, so sortingOrder orders panels
        /// regardless of hierarchy, and its UIGraphicRaycaster is limited to the UI layer.
        /// </summary>
        private void AddCanvas(GameObject go, int layer) {
            Canvas subCanvas = go.AddComponent<Canvas>();
            subCanvas.overrideSorting = true;
            subCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            subCanvas.worldCamera = uiCam;
            subCanvas.sortingOrder = layer;
            UIGraphicRaycaster uiRay = go.GetMissingComponent<UIGraphicRaycaster>();
            LayerMask uiLM = new LayerMask();
            uiLM.value = LayerMask.GetMask("UI");
            uiRay.SetLayerMask(uiLM);
        }

        /// <summary>
        /// Only one mask exists: a later call just moves it to the new sort order and returns it.
        /// The first call builds a 75% opaque black screen-sized Image that is a raycast target, so
        /// clicks behind it are blocked.
        /// </summary>
        public GameObject CreateMask(int layer) {
            if (mask != null) {
                mask.GetMissingComponent<Canvas>().sortingOrder = layer;
                return mask;
            }

            mask = new GameObject("Mask");
            GameObject bg = new GameObject("BG");
            bg.transform.SetParent(mask.transform);
            bg.transform.localPosition = Vector3.zero;
            bg.transform.localScale = Vector3.one;
            var maskImg = bg.AddComponent<Image>();
            maskImg.color = new Color(0f, 0f, 0f, 0.75f);
            maskImg.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            maskImg.raycastTarget = true;
            AddToRoot(mask, GetLayer());
            AddCanvas(mask, layer);
            return mask;
        }

        /// <summary>
        /// Exact type match only; returns null when no panel of type T is open.
        /// </summary>
        public T Get<T>() where T : UIObject {
            for (int i = 0; i < this.m_currentUI.Count; i++) {
                if (m_currentUI[i].GetType() == typeof(T)) {
                    return (T)m_currentUI[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when no panel of type T is open.
        /// </summary>
        public void Close<T>(bool force = false) where T : UIObject {
            T t = this.Get<T>();
            if (t != null) {
                Close(t, force);
            }
        }

        /// <summary>
        /// System UI is only hidden unless forced and stays in m_currentUI, so Add&lt;T&gt; can
        /// show it again; any other panel is removed from the list before its own Close runs.
        /// </summary>
        private void Close(UIObject ui, bool force = false) {
            if (ui.isSystemUI && !force) {
                ui.Hide();
            } else {
                this.m_currentUI.Remove(ui);
                ui.Close();
            }
        }

        /// <summary>
        /// Each call instantiates a new prefab even if a panel with that name is open. Unlike
        /// Add&lt;T&gt;, Init runs before the canvas is added and before the name is set, and the
        /// sort layer is stored after it is chosen.
        /// </summary>
        public UILuaPanel AddLuaPanel(string name) {
            GameObject tempGO = Add(name);
            
            UILuaPanel luaPanel = new UILuaPanel();
            luaPanel.m_go = tempGO;
            luaPanel.Init();
            luaPanel.name = name;
            this.m_currentUI.Add(luaPanel);
            int wantSortLayer = luaPanel.GetCurrentSortLayer();
            if (luaPanel.GetCurrentSortLayer() == -1) {
                wantSortLayer = currentUILayer += 2;
            }
            AddCanvas(tempGO, wantSortLayer);
            luaPanel.SetCurrentSortLayer(wantSortLayer);
            return luaPanel;
        }

        /// <summary>
        /// Puts the new object under the UI layer.
        /// </summary>
        public GameObject Add(string name) {
            return this.Add(name, GetLayer());
        }
        /// <summary>
        /// The lookup key is the lowercased name; the cache is tried first and Resources is the
        /// fallback, while the instance keeps the name as given.
        /// </summary>
        public GameObject Add(string name, int layer) {
            GameObject tempGO = null;
            if (cacheMgr.GetResource(name.ToLower()) != null) {
                tempGO = (GameObject)GameObject.Instantiate(cacheMgr.GetResource(name.ToLower()));
            } else {
                tempGO = GameObject.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.UI, name.ToLower()));
            }
            tempGO.name = name;
            AddToRoot(tempGO, layer);
            return tempGO;
        }

        /// <summary>
        /// Places the object at UIRoot's origin with unit scale, then gives every object
        /// IterateGameObject visits the requested layer.
        /// </summary>
        private void AddToRoot(GameObject ui, int layer) {
            ui.transform.SetParent(this.uiRoot.transform);
            ui.transform.localPosition = Vector3.zero;
            ui.transform.localScale = Vector3.one;
            ui.IterateGameObject((go) => {
                go.layer = layer;
            });
        }

        /// <summary>
        /// Returns the first open Lua panel whose name equals the given name exactly, or null.
        /// </summary>
        public UILuaPanel Get(string name) {
            for (int i = 0; i < this.m_currentUI.Count; i++) {
                if (m_currentUI[i] is UILuaPanel && ((UILuaPanel)m_currentUI[i]).name.Equals(name)) {
                    return (UILuaPanel)m_currentUI[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Scans from the end, so the most recently added Lua panel with that name is closed, and
        /// stops after one.
        /// </summary>
        public void CloseLuaPanel(string name) {
            for (int i = m_currentUI.Count - 1; i > -1; i--) {
                if (i <= m_currentUI.Count - 1 && m_currentUI[i].GetType() == typeof(UILuaPanel) && ((UILuaPanel)m_currentUI[i]).name.Equals(name)) {
                    var uiobj = m_currentUI[i];
                    this.m_currentUI.Remove(uiobj);
                    uiobj.Close();
                    return;
                }
            }
        }

        private int GetLayer() {
            return LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// Panels that currently want the mask, oldest first; the mask follows the last entry.
        /// </summary>
        public List<UIObject> maskUIs = new List<UIObject>();
        /// <summary>
        /// Sets the mask one order below the panel, so a panel at 6 puts it at 5. Moving the mask
        /// to the end first means the panel's index is read with the mask out of the way, so
        /// inserting at that index lands the mask directly before the panel.
        /// </summary>
        public void AddMask(UIObject uiObj) {
            var currentMask = CreateMask(uiObj.GetCurrentSortLayer() - 1);
            currentMask.transform.SetAsLastSibling();
            int index = uiObj.m_go.transform.GetSiblingIndex();
            currentMask.transform.SetSiblingIndex(index);
            maskUIs.Add(uiObj);
        }

        /// <summary>
        /// Ignores panels that never added a mask. Otherwise the mask moves back below the newest
        /// remaining masked panel, one order under it, or is destroyed and cleared when none
        /// remain.
        /// </summary>
        public void CloseMask(UIObject uiObj) {
            if (maskUIs.Count > 0 && maskUIs.Contains(uiObj)) {
                maskUIs.Remove(uiObj);
                if (maskUIs.Count > 0) {
                    int index = maskUIs[maskUIs.Count - 1].m_go.transform.GetSiblingIndex();
                    this.mask.transform.SetSiblingIndex(index);
                    this.mask.GetComponent<Canvas>().sortingOrder = maskUIs[maskUIs.Count - 1].GetCurrentSortLayer() - 1;
                } else {
                    GameObject.Destroy(this.mask);
                    this.mask = null;
                }
            }
        }

        /// <summary>
        /// Walks backwards because Close removes entries; system UI is only hidden and stays in the
        /// list.
        /// </summary>
        public void ClearAll() {
            for (int i = this.m_currentUI.Count - 1; i > -1; i--) {
                this.Close(this.m_currentUI[i]);
            }
        }
    }
}
