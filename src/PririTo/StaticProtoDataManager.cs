/*
 * Loads the static game data file once, asynchronously, and deserializes it into a DataSources
 * object with protobuf-net. Init resolves the file path and starts the load coroutine. IsInited
 * becomes true only after deserialization succeeds, and GetData returns null until then.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace PririTo {
    public class StaticProtoDataManager : IProtoManager, IMgr {
        /// <summary>
        /// Static and overwritten by InitPath. The copy under persistent data is used when present;
        /// otherwise the one under streaming assets is used.
        /// </summary>
        public static string PROTO_PATH = Application.persistentDataPath + "/Protos/DataSources.bytes";
        private WWW www;
        private float progressValue;
        private Coroutine loading;

        private DataSources m_data;

        public bool IsInited () {
            return m_data != null;
        }

        public StaticProtoDataManager () {

        }

        public void Init () {
            InitPath ();
            //异步
            loading = SupportBehavior.inst.StartCoroutine (LoadProtoFiles ());
        }

        public bool CanSkip () {
            return false;
        }

        public DataSources GetData () {
            return m_data;
        }

        private void InitPath () {
            if (!File.Exists (PROTO_PATH)) {
                PROTO_PATH = Application.streamingAssetsPath + "/Protos/DataSources.bytes";
            }
        }

        IEnumerator LoadProtoFiles () {
            www = new WWW (PROTO_PATH);
            // The value before loading; from here on GetProgress reads the request itself.
            progressValue = www.progress;
            yield return www;
            // The whole file is read into memory, then deserialized with protobuf-net. A failed
            // read leaves m_data null.
            if (string.IsNullOrEmpty (www.error)) {
                m_data = Serializer.Deserialize<DataSources> (new MemoryStream (www.bytes));
            }
        }

        public float GetProgress () {
            // Before Init, www is null and this returns progressValue, which is 0 until the load
            // starts.
            return www != null ? www.progress : progressValue;
        }

        public void Dispose () {
            // Clearing m_data makes IsInited false again.
            SupportBehavior.inst.StopCoroutine (loading);
            m_data = null;
        }
    }
}
