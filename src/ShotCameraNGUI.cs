/*
 * Takes a camera screenshot, previews it, and uploads it for sharing. shot swaps to the album UI
 * and starts UpdateScreenShot, which waits for the frame to finish, names the file and picks a
 * platform path; ShowShotImageNGUI saves and captures the image into tex, then UpdateNGUI restores
 * the main UI and shows the preview under a blur. WeixinShare uploads tex once through
 * UploadTexture and PostData, then hands the resulting page URL to Demo for friend or zone
 * sharing.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

/// <summary>
///  在sence 加脚本ShotCamera,拖上相应的组件，camera外需加一个UI界面
/// </summary>


public class ShotCameraNGUI : MonoBehaviour {

	public GameObject m_mainUI;             //NGUI主UI..

	public GameObject m_PhotoUICamera;      //图册界面相机UI

	public Text m_PhotoCameraText;          //显示当前页数

	public GameObject m_obj;
	
	public UITexture m_tex;
	
	public Camera camera;
	
	public GameObject m_sharepanel;
	
	public GameObject image;
	
	public GameObject slider;
	
	public Demo m_demo;
	
	public UISlider m_slider;
	
	public GameObject failedObj;
	public UILabel error;
	
	private Texture2D tex;
	
	private WWW www; 
	public GameObject bottomMask;        //背景遮罩

	/// <summary>
	/// Set after a successful upload so later shares reuse the same URL; only close clears it.
	/// </summary>
	private bool m_IsImageUpload;

	private BoxBlurShaderCtrl m_boxblur;

	// Use this for initialization
	void Start () {
		if(bottomMask != null){
			bottomMask.SetActive(true);
		}

		if(m_mainUI != null){
			m_mainUI.SetActive(true);     //取首界面
		}

		if(m_PhotoUICamera != null){
			m_PhotoUICamera.SetActive(false);   //不显示相册相机UI
		}

		m_obj.SetActive(false);

		// The camera must carry a BoxBlurShaderCtrl, since UpdateNGUI enables it for the preview.
		m_boxblur = camera.GetComponent<BoxBlurShaderCtrl>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void shot(string name){
		if(bottomMask != null){
			bottomMask.SetActive(false);
		}

		if(m_mainUI != null){
			m_mainUI.SetActive(false);     //关闭首相机，开启另外的开关
		}

		if(m_PhotoUICamera != null){
			m_PhotoUICamera.SetActive(true);  //相册UI显示
		}

		// Two-digit day, month and year, later joined into the file name.
		string date = System.DateTime.Now.ToString("dd-MM-yy");

		Debug.Log ("shot camera");

		StartCoroutine(UpdateScreenShot(camera,name,date));
	}

	public void close(){
		m_obj.SetActive(false);
			m_IsImageUpload =false;
		Debug.Log ("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
	}

	void savefinishedaction( )
	{
		Debug.Log("finished saved");
		StartCoroutine(waitforendshot());
	}

	IEnumerator waitforendshot()
	{
		
		yield return new WaitForSeconds(1);

	}
	
	private IEnumerator UpdateScreenShot(Camera camera, string filename ,string date)
	{

			// Waiting for the end of the frame lets the swapped UI finish rendering before the
			// capture.
			yield return new WaitForEndOfFrame();
		
			// 记录截屏数目
			ScreenshotManager.ScreenShotNumber++;
			
			// 创建文件名	
			string screenshotFilename = filename + "_"+ ScreenshotManager.ScreenShotNumber  +"_"+date +".jpg";
		
			Debug.Log("Save screenshot " + screenshotFilename);
			
			if(Application.platform == RuntimePlatform.Android){
				// 首先路径为android下相片列表下可见
				string androidPath = "/mnt/sdcard/DCIM/Misabex/"+screenshotFilename;
		
					ShowShotImageNGUI(androidPath);
			
			
			}else if(Application.platform == RuntimePlatform.IPhonePlayer){

				// IOS路径
				string iosPath = Application.persistentDataPath+"/"+screenshotFilename;
				ShowShotImageNGUI(iosPath);
			}else{
				
				//其他格式的路径(开发者模式开放)
				string Path = "D:/"+screenshotFilename;
				if(Application.platform == RuntimePlatform.OSXEditor){
					Path = Application.dataPath+"/"+screenshotFilename;
				}
				ShowShotImageNGUI(Path);
		}
		
		yield return 0;
	}
	
	private void ShowShotImageNGUI(string Path)
	{
		//在相应路径创建文件
		StartCoroutine(ScreenshotManager.Save(Path,"Misabex",false));
		// tex keeps this capture for the later upload, so sharing sends the latest shot.
		tex= ScreenshotManager.CaptureCamera(Path);
		Demo.SetImagePath(Path);
		StartCoroutine(UpdateNGUI(tex));

	}

	private IEnumerator UpdateNGUI(Texture2D tex) //显示拍照的照片
	{
		yield return new WaitForSeconds(0f);
		if(bottomMask != null){
			bottomMask.SetActive(true);
		}

		if(m_mainUI != null){
			m_mainUI.SetActive(true);     
		}

		if(m_PhotoUICamera != null){
			m_PhotoUICamera.SetActive(false);  
		}

		m_obj.SetActive(true);
		m_tex.mainTexture = tex;
		m_boxblur.enabled = true;
	}
	
	public void StartShare()
	{
		m_sharepanel.SetActive(true);
		image.SetActive(true);
	}
	
	
	public void WeixinShare(int n)
	{
		// n selects the target: 0 shares to a friend, any other value to the zone.
		if(!m_IsImageUpload)
		{
			image.SetActive(false);
			slider.SetActive(true);
			
			UpLoadPhp(n);
		}
		
		else
		{
			if(n==0)
			{
				m_demo.ShareWeixinFriendPNG();
			}
			else
			{
				m_demo.ShareWeixinZonePNG();
			}
		}
		
	}
	
	

	
	
	void UpLoadPhp(int n)
	{
		StartCoroutine(UploadTexture(tex,n));	
	}
	
	
	IEnumerator UploadTexture(Texture2D tex ,int n)  
	{
		
		
		Debug.Log ("开始上传照片");
		byte[] bytes = tex.EncodeToJPG();
		yield return new WaitForEndOfFrame(); 
		
		// Device identifier plus the shot counter names the upload, and the same name builds the
		// page URL in PostData.
		string name= SystemInfo.deviceUniqueIdentifier+"_"+ScreenshotManager.ScreenShotNumber;
		
		Debug.Log(name);
		
		WWWForm form = new WWWForm();
		
		form.AddField("Name",name);
		
		form.AddBinaryData("post",bytes);
		
		// iPhone builds post to IOSWEB_URL, all other platforms to WEB_URL.
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			
			www = new WWW(Config.IOSWEB_URL , form);
			
		}else{
			www = new WWW(Config.WEB_URL , form);
		}
		
		Debug.Log(www.isDone);
		
		StartCoroutine(PostData(www,name,n));
	}
	
	
	IEnumerator PostData(WWW www ,string name,int n)
	{
		
		
		int displayProgress = 0;
		int toProgress = 100;
		
		// The slider advances one percent per frame for 100 frames regardless of real transfer
		// progress, and only then waits for the request.
		while(displayProgress<toProgress)
		{
			++displayProgress;
			m_slider.value = displayProgress/100f;
			yield return new WaitForEndOfFrame();
		}
		yield return www;
		slider.SetActive(false);
		image.SetActive(true);
		m_sharepanel.SetActive(false);
		
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			Debug.Log(Config.IOSIMAGEPATH+name+".html");
		}
		else
		{
			Debug.Log(Config.IMAGEPATH+name+".html"); 
		}
		
		// On success the page URL is the image path plus the upload name plus ".html", passed to
		// Demo before sharing to the target chosen by n.
		if(www.error==null){
			
			Debug.Log("upload  success");
			m_IsImageUpload = true;
			
			
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				Demo.SetUrl(Config.IOSIMAGEPATH+name+".html");  
			}else{
				Demo.SetUrl(Config.IMAGEPATH+name+".html");   
			}
			
			if(n==0)
			{
				m_demo.ShareWeixinFriendPNG();
			}
			else
			{
				m_demo.ShareWeixinZonePNG();
			}
		}
		
		else{
			// On failure the flag stays false, so the next share attempt uploads again.
			error.text ="照片上传失败，请检查网络连接，并重新上传";
			failedObj.SetActive(true);
			Debug.Log(www.error);
		}
	}
	
	IEnumerator SetSprite(string filepath)
	{
		while(true)
		{
			// Polls every half second until the file exists on disk before loading it.
			if(!File.Exists(filepath))
			{
				yield return new WaitForSeconds(0.5f); 
			}
			
			else
			{
				break;
			}
		}
		
		string path;
		
		if(Application.platform==RuntimePlatform.Android)
		{
			path= "jar:file://"+filepath;
		}
		else
		{
			path="file:///"+filepath;
		}
		
		
		WWW www = new WWW(path);
		yield return www;
		
		if(www.error!=null)
		{
			Debug.Log(www.error);
			yield return null;
		}
		
		else
		{
			Debug.Log(www.texture.name);
			
			if(bottomMask != null){
				bottomMask.SetActive(true);
			}

			if(m_mainUI != null){
				m_mainUI.SetActive(true);     
			}

			if(m_PhotoUICamera != null){
				m_PhotoUICamera.SetActive(false);  
			}

			m_obj.SetActive(true);
			m_tex.mainTexture = www.texture;
		}
	}
}
