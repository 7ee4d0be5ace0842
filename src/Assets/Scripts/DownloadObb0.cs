/*
 * Fetches one era pack. Start acts only if the static AutoDouwnLoad flag was set beforehand, and
 * it clears the flag, so a later start of the scene does nothing. download sets LoadComplete for
 * the pack to 0 and fetches the file from ObbURL. On success it writes the file, sets the key to
 * 1, saves, and waits for OnLoadAssetBundle. Success or failure, it then returns to intro_level.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

// The script of scene OBB_DOWNLOAD0: downloads era pack b0 where MainMenu looks for it, loads it, and goes back to the menu.
[Serializable]
public class DownloadObb0 : MonoBehaviour
{
	[NonSerialized]
	public static bool AutoDouwnLoad;

	public int pack = 0;

	public virtual void Start()
	{
		if (!AutoDouwnLoad) return;
		AutoDouwnLoad = false;
		StartCoroutine(download());
	}

	public virtual IEnumerator download()
	{
		string file = "main.57.com.melrotia.traincrisis_b" + pack + ".obb";
		// For example, .../Android/data/pkg/files becomes .../Android/obb/pkg/ with the file name
		// appended.
		string path = Application.persistentDataPath.Replace("/data/", "/obb/").Replace("/files", "/") + file;
		PlayerPrefs.SetInt("LoadComplete" + pack, 0);
		WWW www = new WWW(GlobalData.ObbURL + file);
		yield return www;
		if (www.error != null)
		{
			Debug.Log("download " + file + ": " + www.error);
			AndroidManager.GetInstance().ShowToast(LocaleManager.getLiteral("DOWNLOAD_FAIL"));
		}
		else
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, www.bytes);
			PlayerPrefs.SetInt("LoadComplete" + pack, 1);
			PlayerPrefs.Save();
			yield return StartCoroutine(OnLoadAssetBundle(path));
		}
		Application.LoadLevel("intro_level");
	}

	public static IEnumerator OnLoadAssetBundle(string path)
	{
		WWW www = new WWW("file://" + path);
		yield return www;
		AssetBundle bundle = www.assetBundle;
		Debug.Log("era pack " + path + (bundle != null ? " loaded" : ": " + www.error));
	}
}
