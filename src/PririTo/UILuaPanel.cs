/*
 * Wraps a UI panel whose behaviour comes from Lua. Init fetches the UILuaPanelCom on the panel's
 * GameObject and subscribes OnUpdate to the shared per-frame list, which forwards to the Lua
 * update delegate when one is set. Close runs the Lua destroy delegate, disposes the panel
 * component and the Lua environment, and unsubscribes before the base close.
 */
using System;
using XLua;

namespace PririTo {
    [LuaCallCSharp]
    public class UILuaPanel : UIObject {
        private LuaTable scriptEnv;

        private string m_name;
        public string name {
            set {
                m_name = value;
            }
            get {
                return this.m_name;
            }
        }

        public UILuaPanelCom m_panel;
        private Action m_luaStart;
        private Action m_luaUpdate;
        private Action m_luaDestroy;

        public override void Init() {
            base.Init();
            m_panel = m_go.GetComponent<UILuaPanelCom>();
            SupportBehavior.inst.m_onUpdate.Add(this.OnUpdate);
        }

        public void OnUpdate() {
            if(m_luaUpdate != null) {
                m_luaUpdate.Invoke();
            }
        }

        public override void Close() {
            if (m_luaDestroy != null) {
                m_luaDestroy.Invoke();
            }
            
            m_panel.Dispose();
            if (scriptEnv != null) {
                scriptEnv.Dispose();
            }
            SupportBehavior.inst.m_onUpdate.Remove(this.OnUpdate);
            base.Close();
        }
    }
}
