/*
 * Holds one static WeChat user record that other classes read through GetUserData. Start replaces
 * it with a new record filled from the class's fixed fields. SetUserData copies each field of a
 * given record into it.
 */
using UnityEngine;
public class shareShouquan : MonoBehaviour {
    private static WeiXinUserData m_data;
    static string photoimage = "http://avatars.example/headimg/0";
    public static string userid = "000000000004";
    static string username = "demo_user";
    // Use this for initialization
    void Start () {
       // Runs for each instance, so every new component replaces the shared static record.
       m_data=new WeiXinUserData();
        m_data.headimgurl=photoimage;
        m_data.unionid=userid;
        m_data.nickname=username;
        m_data.sex="000000000004";
        m_data.country="000000000004";
        m_data.city="000000000004";
        m_data.province="000000000004";
        m_data.openid="000000000004";
        m_data.language="000000000004";
        m_data.privilege = "000000000004";
	
	}
	
	// Update is called once per frame
	void Update () {
	}
    public static void SetUserData(WeiXinUserData data)
    {
        // Assigns into the existing m_data, so Start must already have created it. It copies the
        // same ten fields that Start sets.
        m_data.unionid=data.unionid;
        m_data.nickname=data.nickname;
        m_data.language=data.language;
        m_data.headimgurl=data.headimgurl;
        m_data.privilege=data.privilege;
        m_data.province=data.province;
        m_data.sex=data.sex;
        m_data.city=data.city;
        m_data.country=data.country;
        m_data.openid=data.openid;
    }

    public static WeiXinUserData GetUserData()
    {
        return m_data;
    }
}
