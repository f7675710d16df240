/*
 * Captures the full screen as a PNG on click and writes it to a platform-specific folder, creating
 * the folder if needed. It waits for the end of the frame so that the rendered image is complete
 * before reading pixels. Each shot overwrites the same Screenshot.png.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;


public class FPanelTakeScreenShot : MonoBehaviour
{
	private void OnClick()
	{
		takeShot();
	}

	public static string PngPath{ get {

			string path = null;
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Trimming the last five characters and then the last path segment climbs two
				// levels from dataPath before Documents is appended.
				path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				path = path.Substring(0, path.LastIndexOf('/')) + "/Documents/";
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				path = Application.persistentDataPath + "/";
			}
			else
			{
				path = Application.dataPath + "/myResource/GameData/";
			}
			
			Debug.Log(path);
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			
			return path + "Screenshot.png";
		}}
	
	public void takeShot()
	{
		this.StartCoroutine(shot());
	}
	
	public static IEnumerator shot()
	{
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		var bytes = tex.EncodeToPNG();
		UnityEngine.Object.Destroy(tex);
		
		string path = PngPath;
		File.WriteAllBytes(path, bytes);
	}
	
	
}
