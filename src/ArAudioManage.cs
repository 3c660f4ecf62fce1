/*
 * Plain data declarations shared by the AR card, audio and tracking code. The enums name card
 * sets, game modes, network kinds, model-loading states and scenes. The value structs carry audio
 * clip cut ranges and the state of tracked or shown objects. No behaviour lives here: every type
 * is either an enum or a struct with only fields.
 */
using UnityEngine;
//ArAudioManage
//配合音乐使用
public enum ArcardType
{
    Animal1,
    Animal2,
    Fruit,
    Vegtable,
    Vehecle,
    C_Animal1,
    C_Animal2,
    C_Fruit,
    C_Vegtable,
    C_Vehecle
}
/// <summary>
/// Two min/max pairs, one with a C prefix and one with an E prefix. As a struct, it is copied on
/// every assignment.
/// </summary>
public struct AudioCutTime
{
    public float Cmin;
     public float Cmax;
     public float Emin;
    public float Emax;
}
public struct AudioObject
{
    public int num;
    public bool ischinese;
    public int toaudioNum;   //配套的音乐编号
    public string name;
    public string localpath;

}
public struct AudioMusic
{    public string name;
    public string chineseName;
    public string type;
    public float Cmin;
    public float Cmax;
    public float Emin;
    public float Emax;
}
public struct MusicCut
{
    public bool bexchange;
    public float min ;
    public float max;
    public int AudioNum ;
}
public enum GameType
{
    NONE,
    ARCARD,
    ARVIDEO,
    STORY,
    BEARGAME
}
public enum NetType
{
    NoNet,
    /// <summary>
    /// wifi
    /// </summary>
    WIFE,    
    /// <summary>
    /// 流量
    /// </summary>
    GPRS     
}
public enum LoadModelType
{
     NoBundle, 
    NoResource, 
    HadResouce 

}
public enum Scene
{
    StartScene,
    ARScene,
    AboutScene
}

/// <summary>
/// Five tracked categories. Unlike ArcardType, it has no C_ variants, and its spelling Vegtables
/// differs from ArcardType.Vegtable.
/// </summary>
public enum TrackObjectType
{
	Fruit,
	Animal,
    Animal2,
    Vegtables,
    Vehecle
}
public struct TrackState
{
	public TrackObjectType type;
	public bool state;
    public string name;
    public string loadedPath;
    public bool cannimation;
}
public struct ShowObject
{
    public int num;
    public string name ;
    public bool ischinese;
    public float ctime;
    public bool isaudio;
    public bool isanimation;
    public string localPath;
    public TrackObjectType type;
}
