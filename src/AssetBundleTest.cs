/*
 * Test component that downloads an asset bundle from remoteUrl plus a subpath and puts a sprite
 * from it into image. A bundle that holds a manifest leads to each bundle the manifest lists being
 * downloaded and searched in turn. OnGUI shows the persistent data path on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AssetBundleTest : MonoBehaviour
{
		public Image image;
		[SerializeField]
		string remoteUrl = "http://192.168.56.222/AssetBundleTest/";
		public void OnLoadImage ()
		{
		
				StartCoroutine (DownloadAndCache (remoteUrl + "iOS", "bg_title_01", 0));
		}

		public void OnLoadImage2 ()
		{
		
				StartCoroutine (DownloadAndCache (remoteUrl + "bg", "bg_title_01", 0));
		}

		IEnumerator DownloadAndCache (string bundleURL, string assetName, int version)
		{
		

				// Caching.ready is polled once per frame before any download starts.
				while (!Caching.ready) {
						yield return null;
				}

				using (WWW www = new WWW(bundleURL)) {
						yield return www;
						if (www.error != null) {
								// Throwing here ends the coroutine, so nothing is loaded on a
								// download error.
								throw new UnityException ("WWW download had an error" + www.error);
						}
		

						//キャッシュされているAssetBundle
						AssetBundle bundle = www.assetBundle;

						//AssetBundle上の全アセット名
						var assetList = bundle.GetAllAssetNames ();
						// Each AssetBundleManifest in the first bundle is read, and
						// each bundle name it lists is downloaded in turn.
						foreach (var asset in assetList) {
								//名前指定でAssetBundle情報を取得
								var bundleManifest = bundle.LoadAsset<AssetBundleManifest> (asset);
								// LoadAsset returns null for an asset that is not a manifest. Such
								// assets are only checked against the image path, and the sprite
								// is then loaded by assetName rather than by that path.
								if (bundleManifest == null) {
										if (asset == "assets/images/bg/bg_title_01.png") {
												image.sprite = bundle.LoadAsset<Sprite> (assetName);
										}
										continue;
								}
								//AssetBundleManifestに含まれるAssetBundle名を全て取得
								var bundleNames = bundleManifest.GetAllAssetBundles ();

								foreach (var bundleName in bundleNames) {
										WWW downLoad = new WWW(remoteUrl+bundleName);
										yield return downLoad;
								

										//キャッシュされているAssetBundle
										AssetBundle assetBundle =downLoad.assetBundle;

										//AssetBundle上の全アセット名

										var nameList = assetBundle.GetAllAssetNames ();
										foreach (var name in nameList) {
												if (assetName == string.Empty) {
														continue;
												}
												if (name == "assets/images/bg/bg_title_01.png") {

														image.sprite = assetBundle.LoadAsset<Sprite> (assetName);
												}
										}
										// Unload(false) frees the bundle's data but keeps loaded
										// assets, so the assigned sprite stays usable.
										assetBundle.Unload(false);
										downLoad.Dispose();


								}


						}
		

						bundle.Unload(false);
			
				}
		
		}

		void OnGUI() {
		
				GUILayout.Label(Application.persistentDataPath);
		
		}
}
