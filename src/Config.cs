using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using LitJson;

public class Config
{
	public const int 	MAX_STORY_TYPE_COUNT 		= 7;
	public  static string[]  STORY_NAMES 	= new string[]{ "爱心小天使", "宝宝我最棒", "咕噜咕噜爱吃饭", "磕磕绊绊要独立","快快乐乐幼儿园","跑跑跳跳要安全","亲亲好朋友"};


	
	public const int 	MAX_ARCARD_TYPE_COUNT 		= 5;
	public  static string[]  ARCARD_NAMES 	= new string[]{ "动物", "宠物", "水果", "蔬菜", "交通工具","c动物", "c宠物", "c水果", "c蔬菜", "c交通工具"};
	
	
	public const int 	MAX_CIRCLECARD_TYPE_COUNT 		= 5;
	
	public const int 	MAX_VIDEO_TYPE_COUNT 	 		= 4;
	public  static string[]  Video_NAMES 			= new string[]{ "视频0","视频1","视频2","视频3" };
	

	public static string 	WEB_ROOT	 		 		= "http://203.0.113.10/game/";
	public static string 	SERVICE_TEST	 				= WEB_ROOT + "LocalRepository/Sample/test.php";
	
	public static string 	IMAGEPATH 				= "http://127.0.0.1/UpLoad/";
	public static string 	IOSIMAGEPATH 			= "http://203.0.113.10/UpLoad/";
	
	public static string 	WEB_URL 				= "http://127.0.0.1/UpLoad/UnityUpload.php";
	public static string 	IOSWEB_URL 			    = "http://203.0.113.10/UpLoad/UnityUpload.php";
	
	public static string 	LOGINPATH 			   = "http://203.0.113.10/";
	
	public static string AddFilePrefix(string path)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return path;
		}
		else
		{
			if (path.IndexOf("/") == 0)
			{
				return "file://" + path;
			}
			
			return "file:///" + path;
		}
	}

	public static string LOCAL_CFG_PATH = Application.streamingAssetsPath + "/JsonBuilding.txt";
		
	public static string[] ReadLocalCfgLines(string path)
	{
		if(File.Exists(path)){  		//File.Exists --Determines whether the specified file exists.
			FileStream fs 		= File.OpenRead(path);  	// reads file // OpenRead -- 打开一个已经存在的文件进行只读操作
			StreamReader sr 	= new StreamReader(fs);  	// 用于读取字符到流中
			List<string> lines	= new List<string>();
			string line 		= null;
			
			do{
				line = sr.ReadLine();//Reads a line of characters from the current stream 
				if(line != null)
					lines.Add(line);
				
			}while(line !=null);
			
			sr.Close();			// 关闭这个流
			sr.Dispose();		// 销毁这个流
			
			fs.Close();			// 关闭这个流
			fs.Dispose();		// 销毁这个流
			
			return lines.ToArray();
		}
		return null;
	}
	
	
	public static string ReadLocalCfg(string path)
	{
		if(File.Exists(path)){ //File.Exists --Determines whether the specified file exists.
			FileStream 	fs 		= File.OpenRead(path);  	// OpenRead -- 打开一个已经存在的文件进行只读操作。它只允许读，不允许写。
			StreamReader sr 	= new StreamReader(fs);		// ，StreamReader 操作实际上是在操作底层的 Stream 对象.
//			正如 StreamReader 是由   System.IO.FileStream 对象构建来操作底层 Stream 对象的，system.Stream类属性
			string context 		= sr.ReadToEnd(); 			// read to end  // Reads from the stream. // 读取到结尾
			
			sr.Close();										// This cascades Close() to the base stream and TextReader.
			sr.Dispose();
			
			fs.Close();
			fs.Dispose();
			
			Debug.Log(context);
			
			return context;
		}
		return null;
	}
	
	public static void WriteLocalCfg(string path,string context,bool create=false)
	{
		
		if(create){						
			FileStream fs = File.Create(path);
			fs.Close();					
			fs.Dispose();	
		}
		
		if(File.Exists(path)){			
			FileStream 	fs 	= File.Open(path, FileMode.Truncate, FileAccess.Write);  
			StreamWriter sw = new StreamWriter(fs);
			
			sw.Write(context);
			
			sw.Close();
			sw.Dispose();
			
			fs.Close();
			fs.Dispose();		//系统资源立即将被释放，而不依赖于Garbage Collector(GC)的调度，保证程序的健壮性		
		}
	}
	
}
