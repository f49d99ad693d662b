/*
 * Shows a tutorial overlay with a clickable copy of a target object under the guide's ClickItem,
 * kept over the target. MakeButton clones the target and removes buttons from the copy's
 * descendants. It gives the copy's root the only button. Clicking that button destroys the copy,
 * runs the caller's callback and closes the panel. Init registers OnUpdate with the shared update
 * list and Close removes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;

public class GuidePanel : UIObject {
    public GuidePanelCom m_panel;
    GameObject go;
    private GameObject target;

    public override void Init() {
        base.Init();
        m_panel = m_go.GetComponent<GuidePanelCom>();

        SupportBehavior.inst.m_onUpdate.Add(OnUpdate);
    }

    /// <summary>
    /// Each frame ClickItem follows the target's world position, so the copy stays over a target
    /// that moves.
    /// </summary>
    private void OnUpdate() {
        if(go.NotNull() && target.NotNull())
            m_panel.ClickItemGo.transform.position = target.transform.position;
    }

    public override void Close() {
        SupportBehavior.inst.m_onUpdate.Remove(OnUpdate);

        base.Close();
    }

    public GameObject MakeButton(GameObject prefab, string guideStr, Action onClickCb) {
        target = prefab;
        m_panel.GuideTxt.text = guideStr;

        go = GameObject.Instantiate(prefab);
        go.transform.SetParent(m_panel.ClickItemGo.transform);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;

        m_panel.ClickItemGo.transform.position = prefab.transform.position;
        
        // Earlier siblings draw first in UGUI, so the copy renders behind the finger and guide
        // text that share ClickItem.
        go.transform.SetAsFirstSibling();

        go.IterateGameObject( (curGo) => {
            if(curGo != go) {
                if(curGo.GetComponent<Button>() != null) {
                    UnityEngine.Object.Destroy(curGo.GetComponent<Button>());
                }
            }
            else {
                if(curGo.GetComponent<Button>() == null) {
                    curGo.AddComponent<Button>();
                }
                go.GetComponent<Button>().interactable = true;
                go.GetComponent<Button>().onClick.AddListener(() => {
                    UnityEngine.Object.Destroy(go);
                    onClickCb();
                    Mgr.uiMgr.Close<GuidePanel>(false);
                });
            }
        });
        
        return go;
    }
}
