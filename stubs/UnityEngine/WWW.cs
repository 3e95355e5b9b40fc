// A plain stand-in for the Unity engine's downloads and AssetBundles. A bundle is a zip archive of its
// assets, a manifest bundle has one entry assetbundlemanifest listing a bundle name a line. As in Unity,
// a bundle still loaded is not loaded again.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient();
		readonly byte[] bytes;
		readonly string url;
		public string error;

		public WWW(string url) {
			this.url = url;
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

		public AssetBundle assetBundle => bytes == null || !AssetBundle.loaded.Add(url) ? null : new AssetBundle { archive = new ZipArchive(new MemoryStream(bytes)), name = url };

		public void Dispose() { }
	}

	public class AssetBundle : Object {
		internal static readonly HashSet<string> loaded = new HashSet<string>();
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

		public void Unload(bool unloadAllLoadedObjects) {
			archive.Dispose();
			loaded.Remove(name);
		}
	}

	public class AssetBundleManifest : Object {
		internal string[] bundles;

		public string[] GetAllAssetBundles() => bundles;
	}
}
