/*
 * Stores save objects as files, using IOHelper and a per-type path from the save factory. Init
 * makes sure the player, setting and record saves exist, and writes defaults only where no file is
 * present. Load does the same on demand, so it first creates a default file when none exists.
 */
using System;
using UnityEngine;

namespace PririTo {
    public class SaveManager : ISaveManager, IMgr {
        public SaveFactory saveFty;
        public ILoadManager loadMgr;
        public SaveManager (ILoadManager _loadMgr, SaveFactory _saveFty) {
            loadMgr = _loadMgr;
            saveFty = _saveFty;
            JsonExtension.RegisterImporters ();
        }
        public void Init () {
            InitData<PlayerInfo> ();
            InitData<SettingInfo> ();
            InitData<PlayerRecordInfo> ();
        }

        public bool CanSkip () {
            return false;
        }

        public virtual bool IsInited () {
            return loadMgr.IsInited ();
        }

        public virtual void Dispose () {

        }
        public void InitData<T> () where T : BaseSaveInfo, new () {
            if (!IsExist<T> ()) {
                T data = new T ();
                data.InitDefault ();
                Save (data);
            }
        }

        public void Save<T> (T data) {
            // A type with no path from the factory throws here; nothing is written to an empty
            // path.
            if (string.IsNullOrEmpty (GetPath<T> ())) {
                throw new Exception ("No save path Found!");
            }
            IOHelper.SetData (GetPath<T> (), data);
        }

        public T Load<T> () where T : BaseSaveInfo, new () {
            if (!IsExist<T> ()) {
                InitData<T> ();
            }
            return IOHelper.GetData<T> (GetPath<T> ());
        }

        public bool IsExist<T> () {
            return IOHelper.IsFileExists (GetPath<T> ());
        }

        public string GetPath<T> () {
            return saveFty.GetPath<T> ();
        }
    }
}
