// A plain stand-in for the Unity engine's downloads and AssetBundles. Here a bundle is a zip archive of
// its assets, and a manifest bundle holds the one entry assetbundlemanifest, listing a bundle name a line.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		readonly byte[] bytes;
		public string error;

		public WWW(string url) {
			try {
				bytes = Download(url);
			} catch (Exception e) {
				error = e.Message;
			}
		}

		internal static byte[] Download(string url) {
			var uri = new Uri(url);
			return uri.IsFile ? File.ReadAllBytes(uri.LocalPath) : client.GetByteArrayAsync(uri).GetAwaiter().GetResult();
		}

		public AssetBundle assetBundle => bytes == null ? null : new AssetBundle { archive = new ZipArchive(new MemoryStream(bytes)) };

		public void Dispose() { }
	}

	public class AssetBundle : Object {
		internal ZipArchive archive;

		public string[] GetAllAssetNames() => archive.Entries.Select(e => e.FullName.ToLowerInvariant()).ToArray();

		public T LoadAsset<T>(string name) where T : Object {
			ZipArchiveEntry entry = archive.Entries.FirstOrDefault(e => e.FullName.ToLowerInvariant() == name.ToLowerInvariant() || Path.GetFileNameWithoutExtension(e.Name) == name);
			if (entry == null)
				return null;
			if (entry.Name.EndsWith(".png"))
				return Sprite.FromPng(Read(entry), Path.GetFileNameWithoutExtension(entry.Name)) as T;
			if (entry.Name == "assetbundlemanifest")
				return new AssetBundleManifest { bundles = System.Text.Encoding.UTF8.GetString(Read(entry)).Split('\n', StringSplitOptions.RemoveEmptyEntries) } as T;
			return null;
		}

		internal static byte[] Read(ZipArchiveEntry entry) {
			var data = new MemoryStream();
			entry.Open().CopyTo(data);
			return data.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects) => archive.Dispose();
	}

	public class AssetBundleManifest : Object {
		internal string[] bundles;

		public string[] GetAllAssetBundles() => bundles;
	}
}
