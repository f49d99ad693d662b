/*
 * Runs UnityWebRequests as coroutines on the shared SupportBehavior and tracks each in running
 * until it finishes or the manager is disposed. A request ending in an error calls errCb, a 200
 * response calls cb with the body text, and any other code calls neither; each finished request is
 * then removed and disposed. Dispose stops every running coroutine and disposes its request. Also
 * provides a TLS certificate validation callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;

namespace PririTo {
    public class WebManager : IWebManager, IMgr {
        /// <summary>
        /// Maps each request in flight to its coroutine so Dispose can stop both.
        /// </summary>
        private Dictionary<UnityWebRequest, Coroutine> running = new Dictionary<UnityWebRequest, Coroutine>();

        public WebManager() { }

        public void Init() { }

        public bool CanSkip() {
            return true;
        }

        public bool IsInited() {
            // Ready once the SupportBehavior instance exists, since every request runs as its
            // coroutine.
            return SupportBehavior.inst != null;
        }

        public void Dispose() {
            foreach (var kv in running) {
                SupportBehavior.inst.StopCoroutine(kv.Value);
                kv.Key.Dispose();
            }
            running.Clear();
        }

        public void SendWebRequest(string url, Action<string> cb, Action<string> errCb) {
            UnityWebRequest req = UnityWebRequest.Get(url);
                     
            running[req] = SupportBehavior.inst.StartCoroutine(this.SendReq(req, cb, errCb));
        }

        public void SendWebRequest(UnityWebRequest req, Action<string> cb, Action<string> errCb) {
            running[req] = SupportBehavior.inst.StartCoroutine(this.SendReq(req, cb, errCb));
        }

        private IEnumerator SendReq(UnityWebRequest req, Action<string> cb, Action<string> errCb) {
            yield return req.SendWebRequest();
            // Errors take precedence; a response without an error but with a code other than 200,
            // such as 204 or 304, ends with no callback.
            if (req.error != null) {
                errCb(req.error);
            } else if (req.responseCode == 200) {
                cb(req.downloadHandler.text);
            }
            running.Remove(req);
            req.Dispose();
        }

        /// <summary>
        /// Accepts when there are no policy errors and rejects a missing certificate or a name
        /// mismatch. Otherwise each chain status other than unknown revocation rebuilds the chain
        /// with online revocation checks over the whole chain and a one-minute fetch timeout, and
        /// the first failed rebuild rejects.
        /// </summary>
        public bool RemoteCertificateValidationCallback(System.Object sender, X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors) {
            bool validate = true;
            if ((sslPolicyErrors & ~SslPolicyErrors.RemoteCertificateChainErrors) != SslPolicyErrors.None) {
                validate = false;
            } else if (sslPolicyErrors != SslPolicyErrors.None) {
                // A chain whose only statuses are unknown revocation passes without any rebuild.
                for (int i = 0; i < chain.ChainStatus.Length; i++) {
                    //忽略被吊销的根证书错误
                    if (chain.ChainStatus[i].Status != X509ChainStatusFlags.RevocationStatusUnknown) {
                        // The stricter policy is set on the chain passed in, and each qualifying
                        // status rebuilds that same chain.
                        chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                        chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                        chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                        chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
                        if (!chain.Build((X509Certificate2)certificate)) {
                            validate = false;
                            break;
                        }
                    }
                }
            }

            return validate;
        }
    }
}
