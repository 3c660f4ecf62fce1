using UnityEngine;

/// <summary>
/// The WeChat profile that Demo fills from the sign-in result and shareShouquan keeps.
/// </summary>
public class WeiXinUserData  {
    public string country;
    public string province;
    public string nickname;
    public string unionid;
    public string openid;
    public string privilege;
    public string city;
    public string sex;
    public string language;
    public string headimgurl;
}
