using System.Collections;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using UnityEngine;

namespace PririTo {
    public class StaticProtoDataManager : IProtoManager, IMgr {
        /// <summary>
        /// The persistent copy is preferred. InitPath falls back to StreamingAssets when that file
        /// is missing.
        /// </summary>
        public static string PROTO_PATH = Application.persistentDataPath + "/Protos/DataSources.bytes";
        private WWW www;
        private float progressValue;

        private DataSources m_data;

        public bool IsInited () {
            // Reads as initialized only after deserializing ends; a failed load leaves it false.
            return m_data != null;
        }

        public StaticProtoDataManager () {

        }

        public void Init () {
            InitPath ();
            //异步
            SupportBehavior.inst.StartCoroutine (LoadProtoFiles ());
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
            // Progress is sampled once, before the yield, so it is not updated while loading.
            progressValue = www.progress;
            yield return www;
            // The whole file is read into memory, then deserialized with protobuf-net.
            m_data = Serializer.Deserialize<DataSources> (new MemoryStream (www.bytes));
        }

        public float GetProgress () {
            return progressValue;
        }

        public void Dispose () {
            SupportBehavior.inst.StopCoroutine (LoadProtoFiles ());
            m_data = null;
        }
    }
}
