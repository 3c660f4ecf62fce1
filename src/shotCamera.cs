/*
 * Takes a screenshot with a photo overlay, shows it as a preview and uploads it as a JPEG form
 * post. shot hides the main UI, shows the overlay with a timestamp and starts UpdateScreenShot,
 * which waits for the end of the frame, builds a numbered file name and path, then calls
 * ShowShotImageNGUI. That method saves and captures through ScreenshotManager, restores the UI
 * with the preview and starts the upload, whose WWW is kept in a field for Update to log; on
 * success PostData hands a page address to Demo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.IO;

public class shotCamera : MonoBehaviour {
	public GameObject m_mainUI;
	public GameObject m_PhotoUICamera;
	public Text m_PhotoCameraText;
	public GameObject m_obj;
	public Image m_sprite;
	public Camera camera;
	private string date1;
	private Texture2D tex;
	private WWW www;
	// Use this for initialization
	void Start () {
		if(m_mainUI != null)
		{
			m_mainUI.SetActive(true);
		}
		if(m_PhotoUICamera!=null)
		{
			m_PhotoUICamera.SetActive(false);
		}
		m_obj.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
		// Logs the time every frame and, once an upload exists, its progress.
		Debug.Log (Time.time);
		if (www != null) {
			Debug.Log(www.progress);
		}
	}

	public void shot(string name)
	{
		if(m_mainUI != null)
		{
			m_mainUI.SetActive(false);
		}
		if(m_PhotoUICamera!=null)
		{
			m_PhotoUICamera.SetActive(true);
		}
		string date=DateTime.Now.ToString("dd-MM-yy");
		// The overlay text shows full date and time, while the file name uses only day, month and
		// two-digit year.
		m_PhotoCameraText.text = DateTime.Now.ToString ("yyyy年MM月dd HH时mm分ss秒");
		Debug.Log ("shot camera");
		StartCoroutine (UpdateScreenShot (camera, name, date));
	}

	public void close()
	{
		m_obj.SetActive(false);	
	}

	void savefinishedaction()
	{
		Debug.Log ("finished saved");
		StartCoroutine (waitforendshot());
	}

	IEnumerator waitforendshot()
	{
		yield return new WaitForSeconds(1f);
	}

	IEnumerator UpdateScreenShot (Camera camera, string filename, string date)
	{
		// Waiting for the end of the frame lets the overlay just switched on be drawn before the
		// capture.
		yield return new WaitForEndOfFrame ();
		// The shared ScreenshotManager counter is incremented before use, e.g. name card with
		// counter 4 gives card_4_dd-MM-yy.jpg.
		ScreenshotManager.ScreenShotNumber++;
		string screenshotFilename = filename + "_"+ ScreenshotManager.ScreenShotNumber+"_"+date+".jpg";
		Debug.Log ("Save screenshot " + screenshotFilename);
		// Android writes under /mnt/sdcard/DCIM, iOS to persistentDataPath, the macOS editor to
		// the Assets folder and any other platform to the root of drive D.
		if (Application.platform == RuntimePlatform.Android) {
			string androidPath = "/mnt/sdcard/DCIM/Misabex/" + screenshotFilename;
			ShowShotImageNGUI (androidPath);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			string iosPath = Application.persistentDataPath + "/" + screenshotFilename;
			ShowShotImageNGUI(iosPath);		
		} else {
			string Path = "D:/"+screenshotFilename;
			if(Application.platform == RuntimePlatform.OSXEditor)
			{
				Path = Application.dataPath+"/"+screenshotFilename;
			}
			ShowShotImageNGUI(Path);		
		}

		yield return 0;
	}

	/// <summary>
	/// Starts the save, captures the texture, passes the path to Demo, then shows the preview and
	/// uploads from that same texture.
	/// </summary>
	void ShowShotImageNGUI (string Path)
	{
		StartCoroutine (ScreenshotManager.Save (Path, "Misabex",false));
		tex = ScreenshotManager.CaptureCamera (Path);
		Demo.SetImagePath (Path);
		StartCoroutine (UpdateNGUI (tex));
		UpLoadPhp (tex);
	}

	IEnumerator UpdateNGUI(Texture2D tex)
	{
		// A zero wait still yields, so the UI switch happens on a later frame than the capture.
		yield return new WaitForSeconds(0f);
		if(m_mainUI != null)
		{
			m_mainUI.SetActive(true);
		}
		if(m_PhotoUICamera!=null)
		{
			m_PhotoUICamera.SetActive(false);
		}
		m_obj.SetActive (true);
		// Uses the whole texture with its pivot at the bottom-left corner.
		Sprite tempSprite = Sprite.Create (tex, new Rect (0,0,tex.width,tex.height), new Vector2(0,0));
		m_sprite.sprite = tempSprite;
	}

	/// <summary>
	/// Uploads the texture in the tex field, which ShowShotImageNGUI set just before.
	/// </summary>
	public void UpLoadPhp(Texture2D screenShot)
	{
		StartCoroutine(UploadTexture(tex));
	}


	IEnumerator UploadTexture(Texture2D tex)
	{
		Debug.Log ("开始上传照片");
		byte[] bytes = tex.EncodeToJPG();
		yield return new WaitForEndOfFrame();
		// Joins the device identifier and the screenshot number, so uploads from one device differ
		// by that number.
		string name = SystemInfo.deviceUniqueIdentifier + "_" + ScreenshotManager.ScreenShotNumber;
		Debug.Log(name);
		WWWForm form = new WWWForm();
		form.AddField( "Name", name);
		form.AddBinaryData( "post", bytes);

		// iOS posts to IOSWEB_URL and other platforms to WEB_URL; the WWW is stored in the field
		// so Update can log its progress.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			www = new WWW (Config.IOSWEB_URL, form);		
		} else {
			www = new WWW (Config.WEB_URL, form);		
		}
		StartCoroutine (PostData (www, name));
	}

	IEnumerator PostData(WWW www,string name)
	{
		yield return www;
		Debug.Log(Config.IMAGEPATH+name+".html");
		// Only on success is Demo given the page address, built from the platform's image base
		// path, the form name and .html.
		if(www.error== null)
		{
			Debug.Log ("upload  success");
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				Demo.SetUrl(Config.IOSIMAGEPATH+name+".html");		
			}
			else
			{
				Demo.SetUrl(Config.IMAGEPATH+name+".html");
			}
		}
		else
		{
			Debug.Log(www.error);
		}
	}
	
	
	IEnumerator SetSprite(string filepath)
	{
		while(true)
		{
			if (!File.Exists (filepath))
			{
				yield return new WaitForSeconds(0.5f);
			}
			else
			{
				break;
			}
		}
		string path;
		if (Application.platform == RuntimePlatform.Android) {
			path = "jar:file://" + filepath;
		}
		else
		{
			path = "file:///" + filepath;
		}
		WWW www = new WWW (path);
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error);	
			yield return null;
		}
		else
		{
			Debug.Log(www.texture.name);
			if(m_mainUI != null)
			{
				m_mainUI.SetActive(true);
			}
			if(m_PhotoUICamera!=null)
			{
				m_PhotoUICamera.SetActive(false);
			}
			m_obj.SetActive (true);
			Sprite tempSprite = Sprite.Create (www.texture, new Rect (0,0,www.texture.width,www.texture.height), new Vector2(0,0));
			m_sprite.sprite = tempSprite;
		}
	}


}
