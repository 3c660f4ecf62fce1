/*
 * Loads a list of AR card entries from a JSON file in streaming assets at startup and answers
 * lookups on it, alongside static network-reachability checks and a blocking HTTP fetch. One
 * DownloadManager lives across scenes as the shared instance. Awake clears its lists and starts
 * the ReadLocalCfg coroutine, which builds a VRCardDownloadVo per entry and then sets
 * ConfigReaded, so callers should wait for that flag before using the lookup methods. The
 * DownloadVo classes report progress and byte counts: a card combines its data and icon files, and
 * a package combines its cards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using LitJson;
using System.Net;
using UnityEngine.UI;
public class DownloadManager : MonoBehaviour
{
	private const int MAX_DOWNLOAD = 3;
	private const float DELAY_TIME = 0.5f;
	public List<DownloadFileVo> arcardTypeIcons = new List<DownloadFileVo>();
	/// <summary>
	/// Filled by ReadLocalCfg in the config's AR_list order, which is the order the index-based
	/// getters below use.
	/// </summary>
	public List<VRCardDownloadVo> arcardData = new List<VRCardDownloadVo>();
	private Hashtable vrcardPackageData = new Hashtable();
	private List<DownloadVo> alldataList = new List<DownloadVo>();
	private int curDownloadCount = 0;
	private float delay = 0f;
	/// <summary>
	/// Set by the first Awake to run; CheckInternet reads its NoInternetWaining prefab, so it must
	/// be set before that call.
	/// </summary>
	public static DownloadManager instance;
	/// <summary>
	/// Becomes true only after the config file was read and every entry parsed; a failed read
	/// leaves it false.
	/// </summary>
	public bool ConfigReaded;
	public GameObject NoInternetWaining;

	void Awake ()
	{
		// A second DownloadManager destroys its own GameObject and stops, so the first instance
		// and its lists stay in use.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		// Keeps this object when scenes change, which is what keeps the static instance valid.
		DontDestroyOnLoad(transform.gameObject);
		arcardTypeIcons = new List<DownloadFileVo>();
		alldataList = new List<DownloadVo>();
		arcardData = new List<VRCardDownloadVo>();
		vrcardPackageData = new Hashtable();
		instance = this;
		ReadConfigFile();
	}
	void Start ()
	{
		
	}

	/// <summary>
	/// Shows a warning under the scene's NGUI UIRoot and returns false when there is no network;
	/// returns true only for carrier data or local area network reachability.
	/// </summary>
	public static bool CheckInternet()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Instantiate names a copy after its prefab plus (Clone), so this lookup only prevents
			// a second warning when the prefab is named NoInternetWarning.
			GameObject tempObj = GameObject.Find("NoInternetWarning(Clone)");
			if (tempObj != null)
			{
				return false;
			}
			Debug.Log("没网");
			GameObject tempObject = Instantiate(instance.NoInternetWaining) as GameObject;
			// With no UIRoot in the scene this returns null and the parent assignment on the next
			// line throws.
			UIRoot uiroot = FindObjectOfType<UIRoot>();
			tempObject.transform.parent = uiroot.transform;
			tempObject.transform.localPosition = Vector3.zero;
			tempObject.transform.localScale = Vector3.one;
			return false;
		}
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Same reachability test as CheckInternet but shows no warning, so it needs neither the
	/// instance nor a UIRoot.
	/// </summary>
	public static bool InitCheckInternet()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		}
		if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			return true;
		}
		else
			return false;
	}

	void Update() {
	}

	public bool AllArcardDownloadComplete ()
	{
		// The loop stops at the first incomplete card, so t equals Count only if every card
		// reports complete; an empty list gives true.
		int t = 0;
		for (t = 0; t < arcardData.Count; t++) {
			if (!arcardData [t].DownloadCompleted) {
				break;
			}
		}

		return t == arcardData.Count;
	}

	/// <summary>
	/// Returns the local file path of the first card whose filename matches exactly, or an empty
	/// string if none does.
	/// </summary>
	public string GetArcardDownloadPathByName (string name)
	{
		string path = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		for (int t = 0; t < arcardData.Count && dowloadvo == null; t++) {
			if (arcardData [t].filename == name) {
				dowloadvo = arcardData [t];
				break;
			}
		}

		if (dowloadvo != null) {
			path = dowloadvo.data.fileLocalUrl;
		}

		return path;
	}

	/// <summary>
	/// Matches on filename but returns the card's name field; empty string when nothing matches.
	/// </summary>
	public string GetArcardDownloadChineseNameByName (string name)
	{
		string Chinesename = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		for (int t = 0; t < arcardData.Count && dowloadvo == null; t++) {
			if (arcardData [t].filename == name) {
				dowloadvo = arcardData [t];
				break;
			}
		}

		if (dowloadvo != null) {
			Chinesename = dowloadvo.name;
		}
		return Chinesename;
	}

	/// <summary>
	/// Matches on filename and returns that filename with 55 removed, not the name field; empty
	/// string when nothing matches.
	/// </summary>
	public string GetArcardDownloadEnglishNameByName (string name)
	{
		string Englishname = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		for (int t = 0; t < arcardData.Count && dowloadvo == null; t++) {
			if (arcardData [t].filename == name) {
				Debug.Log("********************name:"+name);
				dowloadvo = arcardData [t];
				break;
			}
		}

		if (dowloadvo != null) {
			string tempstr = dowloadvo.filename;
			// Example: cat55 gives cat and a55b55 gives ab, since Replace removes every
			// occurrence.
			Englishname = tempstr.Replace("55",string.Empty);
		}
		return Englishname;
	}

	/// <summary>
	/// The index is a position in arcardData; only an index at or past Count is turned into an
	/// empty string, so callers must not pass a negative one.
	/// </summary>
	public string GetArcardDownloadPathByIndex (int index)
	{
		string path = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		if (index < arcardData.Count) {
			dowloadvo = arcardData [index];
		}

		if (dowloadvo != null) {
			path = dowloadvo.data.fileLocalUrl;
		}

		return path;
	}

	/// <summary>
	/// Same bounds rule as GetArcardDownloadPathByIndex, returning the card's description.
	/// </summary>
	public string GetArcardDownloadDescriptionByIndex (int index)
	{
		string description = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		if (index < arcardData.Count) {
			dowloadvo = arcardData [index];
		}

		if (dowloadvo != null) {
			description = dowloadvo.description;
		}

		return description;
	}

	/// <summary>
	/// Returns the raw filename with any 55 kept, unlike GetArcardDownloadEnglishNameByIndex.
	/// </summary>
	public string GetArcardDownloadNameByIndex (int index)
	{
		string name = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		if (index < arcardData.Count) {
			dowloadvo = arcardData [index];
		}
		
		if (dowloadvo != null) {
			name = dowloadvo.filename;
		}
		
		return name;
	}

	public string GetArcardDownloadChineseNameByIndex (int index)
	{
		string name = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		if (index < arcardData.Count) {
			dowloadvo = arcardData [index];
		}
		
		if (dowloadvo != null) {
			name = dowloadvo.name;
		}
		
		return name;
	}

	/// <summary>
	/// Positional form of GetArcardDownloadEnglishNameByName: the filename with every 55 removed.
	/// </summary>
	public string GetArcardDownloadEnglishNameByIndex (int index)
	{
		string name = string.Empty;
		VRCardDownloadVo dowloadvo = null;
		if (index < arcardData.Count) {
			dowloadvo = arcardData [index];
		}
		
		if (dowloadvo != null) {
			string tempstr = dowloadvo.filename;
			name = tempstr.Replace("55",string.Empty);
		}
		
		return name;
	}


	/// <summary>
	/// Accepts either the name or the filename field and returns the first card that fits, or null.
	/// </summary>
	public VRCardDownloadVo GetArcardDownloadByName (string name)
	{
		for (int i = 0; i < arcardData.Count; i++) {
			if (arcardData [i].name == name || arcardData [i].filename == name) {
				return arcardData [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Builds one card from entry index of the root AR_list array, whose entries must hold type,
	/// filename, name, description and assetbundle_version.
	/// </summary>
	private static VRCardDownloadVo CreateVRCardDown (int index, JsonData data)
	{
		VRCardDownloadVo vdvo = new VRCardDownloadVo ();
		string cardtype = data ["AR_list"] [index] ["type"].ToString ();
	
		vdvo.filename = data ["AR_list"] [index] ["filename"].ToString ();
		vdvo.name = data ["AR_list"] [index] ["name"].ToString ();
		vdvo.description = data ["AR_list"] [index] ["description"].ToString ();
		// Enum.Parse throws when type is not an ArcardType member name or number, and
		// Convert.ToInt32 throws on a non-numeric version; either ends ReadLocalCfg before
		// ConfigReaded is set.
		vdvo.type = (ArcardType)Enum.Parse (typeof(ArcardType), cardtype);
		vdvo.data.version = Convert.ToInt32(data ["AR_list"] [index] ["assetbundle_version"].ToString ());
		// Both localUrl and localDir point at the bundle directly under streaming assets, e.g.
		// filename cat gives streamingAssetsPath/cat.assetbundle.
		if (Application.platform == RuntimePlatform.Android) {
			vdvo.data.localUrl = Application.streamingAssetsPath + "/" + data ["AR_list"] [index] ["filename"].ToString () + ".assetbundle";
			vdvo.data.localDir = Application.streamingAssetsPath + "/" + data ["AR_list"] [index] ["filename"].ToString () + ".assetbundle";
		} else {
			vdvo.data.localUrl = Application.streamingAssetsPath + "/" + data ["AR_list"] [index] ["filename"].ToString () + ".assetbundle";
			vdvo.data.localDir = Application.streamingAssetsPath + "/" + data ["AR_list"] [index] ["filename"].ToString () + ".assetbundle";
		}
		return vdvo;
	}

	void ReadConfigFile ()
	{
		Debug.Log ("读取本地JsonBuilder " + Config.LOCAL_CFG_PATH);
		StartCoroutine (ReadLocalCfg(Config.LOCAL_CFG_PATH));
	}

	/// <summary>
	/// The path argument only appears in log messages; the file read is always JsonBuilding.txt in
	/// streaming assets.
	/// </summary>
	IEnumerator ReadLocalCfg (string path)
	{
		string jsonText = string.Empty;
		WWW w;
		if (Application.platform == RuntimePlatform.Android) {
			w = new WWW (Application.streamingAssetsPath + "/JsonBuilding.txt");
		} else {
			w = new WWW ("file://"+Application.streamingAssetsPath + "/JsonBuilding.txt");
		}
		yield return w;
		
		// On failure nothing is added to either list.
		if (w.error != null) {
			Debug.Log ("找不到文件 " + path);
			Debug.Log (w.error);
			yield return null;
		} else {
			Debug.Log ("找到了文件 " + path);
			jsonText = w.text;
			Debug.Log (jsonText);
			
			JsonData newdata = JsonMapper.ToObject (jsonText);			
			
			int arCount = newdata ["AR_list"].Count;
			
			// Each card goes into both arcardData and alldataList, in file order.
			for (int i = 0; i < arCount; i++) {
				VRCardDownloadVo vdVo = CreateVRCardDown (i, newdata);
				
				arcardData.Add (vdVo);
				alldataList.Add (vdVo);
			}
			ConfigReaded = true;
		}
	}

	/// <summary>
	/// Opens the file at localUrl just to read its size in bytes; throws if the file is missing or
	/// cannot be opened.
	/// </summary>
	public long GetBytesOfLocalFile (DownloadFileVo downloadVo)
	{
		FileStream fs = File.OpenRead (downloadVo.localUrl);
		long length = fs.Length;
		fs.Close ();
		fs.Dispose ();
		
		return length;
	}

	/// <summary>
	/// Performs a blocking GET on the calling thread, allowing 5000 ms to get a response and 5000
	/// ms per read, and returns the body as text.
	/// </summary>
	public static string GetUrltoHtml (string Url)
	{
		try {
			HttpWebRequest Myrq = (HttpWebRequest)WebRequest.Create (Url);
			Myrq.Timeout = 5000; 
			Myrq.ReadWriteTimeout = 5000; 
			WebResponse myrp = Myrq.GetResponse ();
			Stream st = myrp.GetResponseStream ();
			using (StreamReader reader = new StreamReader (st)) {
				string str = reader.ReadToEnd ();

				if (str == null) {
				
					throw new Exception ("网络访问超时"); 
				}  
				return str;
			}
		} catch (Exception e) {
			// Any failure is logged and becomes an empty string, so callers cannot tell a failed
			// request from an empty body.
			Debug.Log("GetUrltoHtml Error"+e.Message);
		}

		return string.Empty;
	}
}

/// <summary>
/// Base progress record with neutral answers (no progress, no bytes, not complete) that subclasses
/// override for what they track.
/// </summary>
public class DownloadVo
{
	public enum Error
	{
		no,
		download_reload,
		download_error,
		open_file_error
	}
	/// <summary>
	/// Starting value of reloadcount for each new record.
	/// </summary>
	public const int RELOAD_COUNT = 3;
	public Error error;
	public string name;
	public bool loading;
	public bool start;
	public int reloadcount = RELOAD_COUNT;

	public virtual bool LoadedChange {
		get {
			return false;
		}
	}

	public virtual float Progress {
		get {
			return 0f;
		}
	}
	
	public virtual bool DownloadCompleted {
		get {
			return false;
		}
	}
	
	public virtual long LoadedBytes {
		get {
			return 0;
		}
	}
	
	public virtual long TotalBytes {
		get {
			return 0;
		}
	}
	
	public virtual bool Read {
		get {
			return false;
		}
	}
	
	/// <summary>
	/// Not virtual, so it reads false for every subclass too.
	/// </summary>
	public bool Version {
		get {
			return false;
		}
	}
	
	/// <summary>
	/// Clears the loading and start flags; error and reloadcount keep their values.
	/// </summary>
	public virtual void Reset ()
	{
		loading = false;
		start = false;
	}
	
	public virtual void Clear ()
	{
	}
}

/// <summary>
/// One AR card with its data file and icon file, each tracked by its own DownloadFileVo.
/// </summary>
public class VRCardDownloadVo : DownloadVo
{
	public ArcardType type;
	public string filename;
	public string description;
	public DownloadFileVo data = new DownloadFileVo ();
	public DownloadFileVo icon = new DownloadFileVo ();

	public override float Progress {
		get {
			// Both files weigh the same whatever their size: data at 1.0 and icon at 0.0 give 0.5.
			return (data.Progress + icon.Progress) / 2f;
		}
	}

	public override bool DownloadCompleted {
		get {
			// Reports complete whenever data is non-null, which holds from construction; progress
			// and bytes are not consulted.
			if (data != null) {
				return true;
			}
			return false;
		}
	}

	public override bool LoadedChange {
		get {
			if (data != null) {
				return data.loadedChange || icon.loadedChange;
			}
			return false;
		}
	}
	
	public override long LoadedBytes {
		get {
			if (data != null) {
				return  data.LoadedBytes + icon.LoadedBytes;
			}
			return 0;
		}
	}
	
	public override long TotalBytes {
		get {
			if (data != null) {
				return data.totalBytes + icon.totalBytes;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// True once both files report a positive totalBytes.
	/// </summary>
	public override bool Read {
		get {
			return data.totalBytes > 0&&icon.totalBytes > 0;
		}
	}
	
	/// <summary>
	/// Resets this record's flags and then both files, so all are cleared together.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		data.Reset ();
		icon.Reset ();
	}
	
	public override void Clear ()
	{
		base.Clear ();
		data.Clear ();
		icon.Clear ();
	}
}


/// <summary>
/// A group of cards whose progress and byte counts are aggregated from each card.
/// </summary>
public class VRCardPackageDownloadVo : DownloadVo
{
	public List<VRCardDownloadVo> downloads = new List<VRCardDownloadVo> ();
	
	
	
	/// <summary>
	/// An empty list counts as complete; otherwise every card must report complete.
	/// </summary>
	public override bool DownloadCompleted {
		get {
			if (downloads != null) {
				for (int i = 0; i < downloads.Count; i++) {
					if (downloads [i].DownloadCompleted == false) {
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// Counts the cards that report complete, e.g. 2 when two of three do.
	/// </summary>
	public int DownloadCount ()
	{
		int count = 0;
		for (int i = 0; i < downloads.Count; i++) {
			if (downloads [i].DownloadCompleted) {
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Averages only the data files' progress, leaving icons out: 1.0 and 0.5 give 0.75; with no
	/// cards 0 divided by 0 gives NaN.
	/// </summary>
	public float NoIconProgress {
		get {
			float progress = 0;
			if (downloads != null) {
				for (int i = 0; i < downloads.Count; i++) {
					progress += downloads [i].data.Progress;
				}
				progress /= downloads.Count;
			}
			return progress;
		}
	}
	
	/// <summary>
	/// Each card counts equally, so a card with large files weighs no more than a small one.
	/// </summary>
	public override float Progress {
		get {
			float progress = 0;
			if (downloads != null) {
				for (int i = 0; i < downloads.Count; i++) {
					progress += downloads [i].Progress;
				}
				progress /= downloads.Count;
			}
			return progress;
		}
	}
	
	
	
	public override bool LoadedChange {
		get {
			return false;
		}
	}
	
	public override long LoadedBytes {
		get {
			if (downloads != null) {
				long byteload = 0;
				for (int i = 0; i < downloads.Count; i++) {
					byteload += downloads [i].LoadedBytes;
				}
				return byteload;
			}
			return 0;
		}
	}
	
	public override long TotalBytes {
		get {
			if (downloads != null) {
				long bytetotal = 0;
				for (int i = 0; i < downloads.Count; i++) {
					bytetotal += downloads [i].TotalBytes;
				}
				return bytetotal;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// False as soon as any card has TotalBytes of 0; true for an empty or null list.
	/// </summary>
	public override bool Read {
		get {
			if (downloads != null) {
				for (int i = 0; i < downloads.Count; i++) {
					if (downloads [i].TotalBytes == 0) {
						return false;
					}
				}
			}
			return true;
		}
	}
	
	/// <summary>
	/// Resets this record and then every card, which in turn resets their files.
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		if (downloads != null) {
			for (int i = 0; i < downloads.Count; i++) {
				downloads [i].Reset ();
			}
		}
	}
	
	public override void Clear ()
	{
		base.Clear ();
		if (downloads != null) {
			for (int i = 0; i < downloads.Count; i++) {
				downloads [i].Clear ();
			}
		}
	}
}
