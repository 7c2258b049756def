using System;
using UnityEngine;
using Zenject;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace zaltanix.kernel {
    public class TaskLoadBundles : zaltanix.taskmanager.Task {

        private string platform = "android";

        public zaltanix.game.ui.SplashScreen splashScreen;

        [Zenject.Inject] private zaltanix.corebase.IGameStaticModel gameModel;
        [Zenject.Inject] private Zaltanix.Messaging.IMessageBus bus;

        protected override void DoStart() {
            Complete();
        }

        System.Collections.IEnumerator DownloadBundles() {
            while (!Caching.ready) {
                yield return null;
            }

            var modelsToDownload = new System.Collections.Generic.List<zaltanix.corebase.BundleModel>();
            foreach (var name in gameModel.Bundles) {
                if (name.ToLower().EndsWith(platform)) {
                    var bundleModel = gameModel.GetBundleModel(name);
                    modelsToDownload.Add(bundleModel);
                }
            }

            modelsToDownload.Sort((x, y) => x.priority - y.priority);

            foreach (var model in modelsToDownload) {
                if (PlayerPrefs.GetString(model.name, "").Equals(model.hash)) {
                    continue;
                }

                UnityEngine.Networking.UnityWebRequest www = null;

                if (model.URL.ToLower().Contains("local")) {
                    var url = "file:///" + Application.dataPath + "/Bundles/Build/Android/" + model.name;
                    www = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(url, model.HASH, (uint)model.CRC);
                } else {
                    www = UnityEngine.Networking.UnityWebRequestAssetBundle.GetAssetBundle(model.URL, model.HASH, (uint)model.CRC);
                }

                yield return www.Send();


                if (www.isNetworkError) {
                    splashScreen.downloadingText.text =  "Error " + www.error;
                    continue;
                }

                var bundle = ((UnityEngine.Networking.DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;

                foreach(var assetName in bundle.GetAllAssetNames()) {
                    var names = assetName.Split('/');
                    var key = names[names.Length - 1];
                    PlayerPrefs.SetString(key.Substring(0, key.LastIndexOf('.')), model.name);
                }

                PlayerPrefs.SetString(model.name, model.hash);
                bundle.Unload(false);
            }

            Complete();
        }

        System.Collections.IEnumerator UpdateProgress(string bundleName, UnityEngine.Networking.UnityWebRequest request) {
            while (!request.isDone) {
                splashScreen.downloadingText.text = "Downloading: " + bundleName + " : " + request.downloadedBytes;

                yield return null;
            }
        }
    }
}
