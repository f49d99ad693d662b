/*
 * Shows one on-screen icon for each active skill. Start loads the four skill prefabs and creates
 * the list. AddSkillUI clones the matching prefab under skillParent and gives it its duration and
 * a finish callback, and FinishSkill removes the icon once its SkillUICom reports that it is done.
 * AddSkillUI needs Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffUICom : MonoBehaviour
{
    GameObject prefabExplodeUI;
    GameObject prefabSlowDownUI;
    GameObject prefabFireUpUI;
    GameObject prefabAllColorUI;
    List<SkillUICom> skillUIList;

    public Transform skillParent;

    void Start()
    {
        InitPrefab();
        skillUIList = new List<SkillUICom>();
    }

    void InitPrefab()
    {
        prefabExplodeUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIExplode");
        prefabSlowDownUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUISlowDown");
        prefabFireUpUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIFireUp");
        prefabAllColorUI = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "skillUIAllColor");
    }

    public void AddSkillUI(string name, float d)
    {
        // Any name other than the four known ones leaves prefab null, so Instantiate throws.
        GameObject prefab = null;
        switch (name)
        {
            case "skillUIExplode":
                prefab = prefabExplodeUI;
                break;
            case "skillUISlowDown":
                prefab = prefabSlowDownUI;
                break;
            case "skillUIFireUp":
                prefab = prefabFireUpUI;
                break;
            case "skillUIAllColor":
                prefab = prefabAllColorUI;
                break;
        }

        var gameObj = Instantiate(prefab);
        gameObj.transform.parent = skillParent;
        gameObj.Reset();
        var skillUI = gameObj.GetComponent<SkillUICom>();
        skillUI.duration = d;
        // The icon counts down by itself and calls FinishSkill when it expires.
        skillUI.finishSkill = FinishSkill;
        skillUIList.Add(skillUI);
    }

    private void FinishSkill(SkillUICom s)
    {
        // Deactivating first hides the icon at once, because Destroy only takes effect at the end
        // of the frame.
        s.gameObject.SetActive(false);
        Destroy(s.gameObject);
        skillUIList.Remove(s);
    }

}
