// A plain stand-in for the CRI File System: a CPK is a zip archive; every request is done when it is made.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;

public static class CriWare {
	public static string installTargetPath => Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "CriWare")).FullName;
}

public class CriFsBinder : IDisposable {
	internal static readonly Dictionary<uint, (CriFsBinder binder, ZipArchive cpk)> binds = new Dictionary<uint, (CriFsBinder, ZipArchive)>();
	internal static uint lastBindId;

	public static void Unbind(uint bindId) {
		if (binds.Remove(bindId, out var bind))
			bind.cpk.Dispose();
	}

	public void Dispose() { }
}

public class CriFsRequest {
	public string error;

	public void Stop() { }

	public Coroutine WaitForDone(MonoBehaviour mb) => new Coroutine();
}

public class CriFsInstallRequest : CriFsRequest { }

public class CriFsBindRequest : CriFsRequest {
	public uint bindId;
}

public class CriFsLoadFileRequest : CriFsRequest {
	public byte[] bytes;
}

public static class CriFsUtility {
	public static CriFsInstallRequest Install(CriFsBinder binder, string srcPath, string dstPath) {
		var request = new CriFsInstallRequest();
		try {
			File.WriteAllBytes(dstPath, WWW.Download(srcPath));
		} catch (Exception e) {
			request.error = e.Message;
		}
		return request;
	}

	public static CriFsBindRequest BindCpk(CriFsBinder binder, string path) {
		var request = new CriFsBindRequest();
		try {
			CriFsBinder.binds[++CriFsBinder.lastBindId] = (binder, new ZipArchive(new MemoryStream(File.ReadAllBytes(path))));
			request.bindId = CriFsBinder.lastBindId;
		} catch (Exception e) {
			request.error = e.Message;
		}
		return request;
	}

	public static CriFsLoadFileRequest LoadFile(CriFsBinder binder, string path, int readUnitSize) {
		var request = new CriFsLoadFileRequest();
		ZipArchiveEntry entry = CriFsBinder.binds.Values.Where(b => b.binder == binder).Select(b => b.cpk.GetEntry(path.TrimStart('/'))).FirstOrDefault(e => e != null);
		if (entry == null) {
			request.error = "file not found: " + path;
			return request;
		}
		request.bytes = AssetBundle.Read(entry);
		return request;
	}
}
