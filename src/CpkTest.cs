/*
 * Test component for CRI File System. On click it installs a CPK from remoteUrl into
 * CriWare.installTargetPath, binds it through the CriFsBinder made in OnEnable, and shows an image
 * file read from it. The paths are built once in OnEnable, and bindId records the live binding.
 * OnDisable stops pending installs, unbinds and disposes the binder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class CpkTest : MonoBehaviour
{
    [SerializeField]
    private string remoteUrl = "http://192.168.56.222/AssetBundleTest/";
    private const string ImageFilename = "bg/bg_title_01.png";
    private const string CpkFilename = "test.cpk";

    private string localCpkPath;
    private string localImagePath;
    private string remoteCpkPath;

    private CriFsBinder binder;
    /// <summary>
    /// Zero means nothing is bound; UnbindCpk checks this, so a second call does nothing.
    /// </summary>
    private uint bindId;

    private Sprite sprite;
    private CriFsInstallRequest[] installRequest = new CriFsInstallRequest[2];

    public Image image;


    private void OnEnable()
    {
		
	    binder = new CriFsBinder();

        // ローカルCPKのパス
        localCpkPath = Path.Combine(CriWare.installTargetPath, CpkFilename);

        // ローカルイメージのパス
        localImagePath = Path.Combine(CriWare.installTargetPath, ImageFilename);

        // リモートCPKのパス
        remoteCpkPath = Path.Combine(remoteUrl, CpkFilename);
    }

    private void OnDisable()
    {
        reset();

        UnbindCpk();

        binder.Dispose();
        binder = null;
    }

    private void reset()
    {
        // サンプル開始の初期化
        foreach (var request in installRequest)
        {
            if (request != null)
                request.Stop();
        }
        if (sprite)
            sprite = null;

        UnbindCpk();
    }

    private void UnbindCpk()
    {
        if (bindId > 0) {
            CriFsBinder.Unbind(bindId);
            bindId = 0;
        }
    }
		
    public void OnClickInstallButton()
    {
		
	    	StartCoroutine(InstallAndBindCpk());

    }

    /// <summary>
    /// Install and bind are awaited in order, so binding starts only after the install request
    /// finishes. The image load is started without waiting.
    /// </summary>
    private IEnumerator InstallAndBindCpk()
    {
        //CPKファイルのアンバインド
        UnbindCpk();

        //CPKファイルのインストール
        yield return StartCoroutine(Install(remoteCpkPath, localCpkPath, 0));

        //CPKファイルのバインド
        yield return StartCoroutine(BindCpk(localCpkPath));

        //バインドされ、CPKないのイメージファイルの読みこみ
        StartCoroutine(LoadImageFile(localImagePath));


    }

    private IEnumerator Install(string src_path, string install_path, int request_index) {
        installRequest[request_index] = CriFsUtility.Install(null, src_path, install_path);
        yield return installRequest[request_index].WaitForDone(this);
		
       
        // Cleared after completion so that reset does not call Stop on a finished request.
        installRequest[request_index] = null;
    }

    private IEnumerator BindCpk(string path) {
        UnbindCpk();
		
	    var request = CriFsUtility.BindCpk(binder, path);
        yield return request.WaitForDone(this);
        // On a bind error bindId stays 0 from the earlier unbind, and the image load still runs.
        if (request.error == null) {
            bindId = request.bindId;
		
        }
    }

    private IEnumerator LoadImageFile(string path) {
        //バインドされたCPKないにあるイメージ
        var request = CriFsUtility.LoadFile(binder, "/bg/bg_title_01.png", 1048576);
        yield return request.WaitForDone(this);
        if (request.error == null)
        {
			
	    	//取得出来たイメージをSprite化 
			Texture2D texture = new Texture2D(1,1);
			// LoadImage resizes the 1x1 placeholder texture to the decoded image's size.
			texture.LoadImage(request.bytes);
			// The sprite rect is fixed at 1440x1920 with its pivot at the bottom-left corner, and
			// Sprite.Create throws if the decoded image is smaller.
			image.sprite = Sprite.Create(texture,new Rect(0,0,1440,1920),Vector2.zero);

        }
    }


}
