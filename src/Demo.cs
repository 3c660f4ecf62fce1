/*
 * Wires ShareSDK result callbacks to this component, then offers UI-callable actions that share a
 * fixed image card to WeChat Moments, WeChat chat, QQ or Sina Weibo, and that fetch the WeChat
 * user profile. Each share builds a Hashtable of content. It prefers the local photo set through
 * SetImagePath and falls back to a web image when that file is missing. Results arrive
 * asynchronously through the handlers registered in Start, and most failures show the error label
 * and failure panel. A successful profile fetch parses the result into WeiXinUserData, stores it,
 * unlocks the app through PlayerPrefs and, if a WeixinLogin is linked, runs its checks.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using cn.sharesdk.unity3d;
using UnityEngine.UI;
using System.IO;

public class Demo : MonoBehaviour {
	/// <summary>
	/// Request id passed with every ShareSDK call; the handlers receive an id back but do not use
	/// it.
	/// </summary>
	private int reqID;
	public GUISkin demoSkin;
	public ShareSDK ssdk;
	/// <summary>
	/// Static, so it is shared by every Demo instance; it is set from outside through SetImagePath
	/// and read by each share method through File.Exists, which returns false while it is still
	/// null.
	/// </summary>
	static string imagepath;
	public GameObject failedObj;
	public UILabel error;
	public GameObject m_progress;
	public WeixinLogin m_weixinlogin;
	public GameObject m_login;
	/// <summary>
	/// Web link sent as the url field of each share; SetUrl replaces it or restores this default.
	/// </summary>
	static string urlpath="http://203.0.113.10/2.png";
	void Start () {
		// Replaces any inspector-assigned value, so a ShareSDK component must sit on this same
		// GameObject; the handlers are assigned here, before any request, so that results reach
		// this class.
		ssdk = this.gameObject.GetComponent<ShareSDK>();
		ssdk.authHandler = AuthResultHandler;
		ssdk.shareHandler = ShareResultHandler;
		ssdk.showUserHandler = GetUserInfoResultHandler;
		ssdk.getFriendsHandler = GetFriendsResultHandler;
		ssdk.followFriendHandler = FollowFriendResultHandler;
	}

	/// <summary>
	/// 是否有客户端
	/// </summary>
	public bool IsClientValid(){
		// Checks only for the WeChat client, whatever platform a caller later shares to.
		if (ssdk.IsClientValid (PlatformType.WechatPlatform)) {
			Debug.Log("存在微信客户端");
			return true;
		}else{
			Debug.Log("没有微信客户端");
			return false;
		}
	}
	void Update(){
		
	}
	//分享图片路径
	public static void SetImagePath(string path){
		imagepath=path;
	}
	/// <summary>
	/// An empty string restores the default link; a null argument throws on the Length check.
	/// </summary>
	public static void SetUrl(string path){
		if(path.Length<=0)
			urlpath="http://203.0.113.10/2.png";
		else
			urlpath=path;
	}


	#region 微信分享PNG  
	public void ShareWeixinZonePNG()
	{
		
		// All four share methods fill the same content keys; only the target platform and, for
		// Sina Weibo, the type value differ.
		Hashtable content = new Hashtable();     //share会 把所有属性都要分享
		content ["content"] ="欢迎使用我们的百科学习App";
		// A missing or unset photo path falls back to the web image, so the share still goes out
		// with a default picture.
		if (File.Exists (imagepath)) {			//判断分享拍摄图片是否存在，存在分享拍摄的图片，否则默认图片地址
			content ["image"] = imagepath; //本地路径 target
		} else {
			Debug.Log("分享失败，找不到拍摄的照片");
			content ["image"] ="http://203.0.113.10/2.png"; 
		}
		content ["title"] = "Misabex 圈圈书";
		content ["description"] = "圈圈书是基于AR增强现实的百科学习app，是宝宝学习娱乐的好工具！";
		content ["url"] = urlpath; //网络图片备用 
		content ["type"] =  "2";  //ShareType.Image;
		content ["siteUrl"] = "http://203.0.113.10/index.html";
		content ["site"] = "Misabex";
		// The call returns at once; the outcome arrives later in ShareResultHandler.
		ssdk.ShareContent (reqID, PlatformType.WeChatMoments , content); 
	}
	public void ShareWeixinFriendPNG(){
		Hashtable content = new Hashtable();     //share会 把所有属性都要分享
		content ["content"] ="欢迎使用我们的百科学习App";
		if (File.Exists (imagepath)) {			//判断分享拍摄图片是否存在，存在分享拍摄的图片，否则默认图片地址
			content ["image"] = imagepath; //本地路径 target
		} else {
			Debug.Log("分享失败，找不到拍摄的照片");
			content ["image"] ="http://203.0.113.10/2.png"; 
		}
		content ["title"] = "Misabex 圈圈书";
		content ["description"] = "圈圈书是基于AR增强现实的百科学习app，是宝宝学习娱乐的好工具！";
		content ["url"] = urlpath; //网络图片备用 
		content ["type"] =  "2";  //ShareType.Image;
		content ["siteUrl"] = "http://203.0.113.10/index.html";
		content ["site"] = "Misabex";

		// Targets WeChat chat, where the method above targets WeChatMoments.
		ssdk.ShareContent (reqID, PlatformType.WeChat , content); 

	}
	public void ShareWeixinQQPNG(){
		Hashtable content = new Hashtable();     //share会 把所有属性都要分享
		content ["content"] ="欢迎使用我们的百科学习App";
		if (File.Exists (imagepath)) {			//判断分享拍摄图片是否存在，存在分享拍摄的图片，否则默认图片地址
			content ["image"] = imagepath; //本地路径 target
		} else {
			Debug.Log("分享失败，找不到拍摄的照片");
			content ["image"] ="http://203.0.113.10/2.png"; 
		}
		content ["title"] = "Misabex 圈圈书";
		content ["description"] = "圈圈书是基于AR增强现实的百科学习app，是宝宝学习娱乐的好工具！";
		content ["url"] = urlpath; //网络图片备用 
		content ["type"] =  "2";  //ShareType.Image;
		content ["siteUrl"] = "http://203.0.113.10/index.html";
		content ["site"] = "Misabex";

		// Target is QQ; the content matches the WeChat variants.
		ssdk.ShareContent (reqID, PlatformType.QQ , content);  
	}
	public void ShareWeixinSinaPNG(){
		Hashtable content = new Hashtable();     //share会 把所有属性都要分享
		content ["content"] ="欢迎使用我们的百科学习App";
		if (File.Exists (imagepath)) {			//判断分享拍摄图片是否存在，存在分享拍摄的图片，否则默认图片地址
			content ["image"] = imagepath; //本地路径 target
		} else {
			Debug.Log("分享失败，找不到拍摄的照片");
			content ["image"] ="http://203.0.113.10/2.png"; 
		}
		content ["title"] = "Misabex 圈圈书";
		content ["description"] = "圈圈书是基于AR增强现实的百科学习app，是宝宝学习娱乐的好工具！";
		content ["url"] = urlpath; //网络图片备用 
		// Only this variant sends type 8 instead of 2.
		content ["type"] =  "8";
		content ["siteUrl"] = "http://203.0.113.10/index.html";
		content ["site"] = "Misabex";

		ssdk.ShareContent (reqID, PlatformType.SinaWeibo , content); 
	}
	#endregion

	//获得用户信息
	public void GetUserInfor(){
		Debug.Log ("GetUserInfor");
		// The progress object stays visible until a callback hides it; in this class only the
		// cancel branch of GetUserInfoResultHandler turns it off.
		m_progress.SetActive (true);
		ssdk.GetUserInfo (reqID, PlatformType.WeChat);
	}

	// 授权回调
	void AuthResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		//此处不可写过多代码，容易发生错误。
		if (state == ResponseState.Success) {
			UnityEngine.Debug.Log ("authorize success !");
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("fail! error code = " + result ["error_code"] +
			                       "; error msg = " + result ["error_msg"]);
			// An authorization failure shows a fixed network message, whereas the other handlers
			// show the returned code and message.
			error.text="分享失败，请检查网络并稍后再试";
			failedObj.SetActive(true);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("cancel !");
		}
	}


	// 获取用户信息回调
	void GetUserInfoResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success) {

			UnityEngine.Debug.Log ("get user info result :");
			UnityEngine.Debug.Log (MiniJSON.jsonEncode (result));

			// The result Hashtable is turned into JSON text with MiniJSON and parsed into a
			// LitJson JsonData, so each field can be read by name and converted with ToString.
			JsonData dataObject =JsonMapper.ToObject(MiniJSON.jsonEncode (result));
			WeiXinUserData weixinData=new WeiXinUserData();
			weixinData.country=dataObject["country"].ToString();
			weixinData.province=dataObject["province"].ToString();
			weixinData.nickname=dataObject["nickname"].ToString();
			weixinData.unionid=dataObject["unionid"].ToString();
			weixinData.openid=dataObject["openid"].ToString();
			weixinData.privilege=dataObject["privilege"].ToString();
			weixinData.city=dataObject["city"].ToString();
			weixinData.sex=dataObject["sex"].ToString();
			weixinData.language=dataObject["language"].ToString();
			weixinData.headimgurl=dataObject["headimgurl"].ToString();
			
			Debug.Log(" 获取的解析后的数据："+weixinData.unionid+":"+weixinData.nickname+":"+weixinData.country+":"+weixinData.province+":"+weixinData.city+":"+weixinData.sex+":"+weixinData.headimgurl+":"+weixinData.openid);
			
			//将微信账号授权所得到的数据存储到picture中
			shareShouquan.SetUserData(weixinData);
			//分享成功后授权信息 unlock	app
			SucceedUnLock();
			//如果授权存储数据库
			if(m_weixinlogin!=null){
			// Runs only when a WeixinLogin is linked, after the user data has been stored and the
			// app unlocked above.
			m_weixinlogin.CheckUserFromMySQL();
			m_weixinlogin.SetHeadingImage();
			}
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("fail! error code = " + result ["error_code"] +
			                       "; error msg = " + result ["error_msg"]);
			error.text="分享失败，"+result ["error_code"]+result ["error_msg"];
			failedObj.SetActive(true);
		} else if (state == ResponseState.Cancel) {
			// Hides the progress object shown by GetUserInfor when the user backs out.
			m_progress.SetActive (false);
			UnityEngine.Debug.Log ("cancel !");
		}
	}
	//解锁APP信息
	public void SucceedUnLock(){
		Debug.Log("********succeed unlocked the app");
		// PlayerPrefs keeps the value 1 under the key lock across launches; the m_login object is
		// hidden only if one is assigned.
		PlayerPrefs.SetInt("lock",1);
		if(m_login!=null){
		m_login.SetActive(false);
		}

	}
	// 分享回调 
	void ShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		// Success only logs the result as JSON and changes no UI.
		if (state == ResponseState.Success) {
			UnityEngine.Debug.Log ("share successfully - share result :");
			UnityEngine.Debug.Log (MiniJSON.jsonEncode (result));
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("fail! error code = " + result ["error_code"] +
			                       "; error msg = " + result ["error_msg"]);
			// Appends the platform's error code and message to the failure text, then opens the
			// failure panel.
			error.text="分享失败，"+result ["error_code"]+result ["error_msg"];
			failedObj.SetActive(true);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("cancel !");
		}
	}
	// 获取好友关系回调
	void GetFriendsResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		// The friend-list and follow handlers mirror the share handler: they log on success or
		// cancel and show the error on failure.
		if (state == ResponseState.Success) {
			
			UnityEngine.Debug.Log ("get friend list result :");
			UnityEngine.Debug.Log (MiniJSON.jsonEncode (result));
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("fail! error code = " + result ["error_code"] +
			                       "; error msg = " + result ["error_msg"]);
			error.text="分享失败，"+result ["error_code"]+result ["error_msg"];
			failedObj.SetActive(true);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("cancel !");
		}
	}
	// 关注用户回调
	void FollowFriendResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
	{
		if (state == ResponseState.Success) {
			UnityEngine.Debug.Log ("Follow friend successfully !");
		} else if (state == ResponseState.Fail) {
			UnityEngine.Debug.Log ("fail! error code = " + result ["error_code"] +
			                       "; error msg = " + result ["error_msg"]);
			error.text="分享失败，"+result ["error_code"]+result ["error_msg"];
			failedObj.SetActive(true);
		} else if (state == ResponseState.Cancel) {
			UnityEngine.Debug.Log ("cancel !");
		}
	}
}
