/*
 * Captures the screen when an on-screen button is pressed, uploads the PNG under a per-device name
 * and saves the same bytes to a local file; a second coroutine loads a stored screenshot into a
 * material.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Vuforia;

public class SavePicture : MonoBehaviour {
	private string path;

	public Material image;

	int n;
	string url = "http://localhost/UpLoad/UnityUpload.php";
	// Use this for initialization
	void Start () {

        path = Application.dataPath + "/wukuaTurret.jpg";
    }
	
	void OnGUI() {

		if (GUI.Button(new Rect(100, 100, 100, 100), "SavePic"))  //保存图片
        {
			
			Debug.Log (path);

           StartCoroutine(getTexture2d()); //截屏后保存本地然后上传服务器

        }
	}
	IEnumerator getTexture2d(){//截屏后保存本地然后上传服务器
		// ReadPixels needs the finished frame, so the capture waits for the end of the frame.
		yield return new WaitForEndOfFrame ();
		
		int width=Screen.width;
		int height=Screen.height;
		Texture2D tex=new Texture2D(width,height,TextureFormat.RGB24,false);
	
		tex.ReadPixels(new Rect(0,0,width,height),0,0,false);
		
		tex.Apply();
		
		byte[] bytes=tex.EncodeToPNG();

		string unique = SystemInfo.deviceUniqueIdentifier;
		
		Debug.Log(unique);
		WWWForm form=new WWWForm();
		// The name is the device id plus a counter, for example id0 and then id1, so uploads from
		// one session get different names.
		form.AddField("Name", unique+n);
		n++;
		form.AddBinaryData("post", bytes);

		WWW www=new WWW(url,form);
		// The upload runs in its own coroutine, so the texture is freed and the file written
		// without waiting for the server.
		StartCoroutine ( PostData( www));
		GameObject.Destroy(tex);
		
		//保存本地
		File.WriteAllBytes(path,bytes);
		
	}
	IEnumerator PostData(WWW www){
		yield return www;
		
		Debug.Log (www.text);
	}
	
	IEnumerator getCaptureFf(){//从本地获取图片
		// Reassigns the path field that getTexture2d writes to.
		path= Application.persistentDataPath;
		Debug.Log ("path  "+path);
		WWW www =new WWW("file://"+path+"/Screenshot.png");

		yield return www;

		image .mainTexture=www.texture;
	}
}
