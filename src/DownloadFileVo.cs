/*
 * Tracks one file download: local and remote locations, byte counts and version, from which
 * completion and progress are derived.
 */
using UnityEngine;

public class DownloadFileVo 
{
	// 本地路径
	
	
	public string localUrl
	{
		get{
			return _localUrl;
		}
		set{
			_localUrl = value;
			// Setting localUrl also refreshes fileLocalUrl with the platform file prefix from
			// Config.AddFilePrefix.
			fileLocalUrl = Config.AddFilePrefix(_localUrl);
		}
	}
	
	private long _loadedBytes;
	public long totalBytes;
	public string name;
	public string localDir;
	public int version;
	
	private string _localUrl;
	
	public string fileLocalUrl;
	
	// 线上远程url
	public string remoteUrl;
	
	public bool loadedChange;
	

	
	public bool DownloadCompleted 
	{
		get
		{
			// A zero total never counts as complete.
			return _loadedBytes == totalBytes && totalBytes != 0;
		}
	}
	
	public long LoadedBytes 
	{
		set 
		{
			// True only when the count grows: 100 then 200 sets it, and 200 again clears it.
			loadedChange = _loadedBytes < value;
			_loadedBytes = value;
		}
		
		get
		{
			return _loadedBytes;
		}
	}
	
	public float Progress 
	{
		get 
		{
			if (totalBytes > 0) 
			{
				return (float)_loadedBytes / (float)totalBytes;
			}
			
			return 0;
		}
	}
	
	public void Reset()
	{
		_loadedBytes = 0;
		totalBytes = 0;
	}
	
	public void Clear()
	{
		_loadedBytes = 0;
	}
	
	public string Infomation()
	{
		return this.localUrl + "  ********  " + this.remoteUrl;
	}
}
