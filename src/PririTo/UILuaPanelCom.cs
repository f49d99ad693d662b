/*
 * Component that Lua panels call to find child objects by name, optionally requiring the direct
 * parent's name as well; GetObj returns null when nothing matches.
 */
using System;
using UnityEngine;

namespace PririTo {
    [XLua.LuaCallCSharp]
    public class UILuaPanelCom : MonoBehaviour {

        public GameObject GetObj(string name, string parent = "") {
            GameObject found = null;
            this.gameObject.IterateGameObject((obj) => {
                if (obj.name.Equals(name)) {
                    if (string.IsNullOrEmpty(parent) || (obj.transform.parent != null && obj.transform.parent.name.Equals(parent))) {
                        // Later matches overwrite earlier ones, so the last object visited wins.
                        found = obj;
                    }
                }
            });
            return found;
        }

        public void AddListenToUIEventTrigger(string name, Action cb, string parent = "") {
        }

        public void Dispose() {
        }
    }
}
