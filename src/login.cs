/*
 * Minimal login screen. Checklogin posts the typed name and password to DownloadScore.php and
 * treats a non-empty JSON object as success, which is only logged. A network error is logged as
 * well. A reply that does not parse to a JSON object, or an empty object, shows the
 * wrong-credentials warning.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class login : MonoBehaviour {
    public Text m_name;
    /// <summary>
    /// The password is read from the InputField itself, while the name comes from a Text label.
    /// </summary>
    public InputField m_pasword;
    public Text m_warning;
    public GameObject m_warningObj;
    // Use this for initialization
    void Start() {

    }
    /// <summary>
    /// 检查登录
    /// </summary>
    public void Checklogin() {
        StartCoroutine(DownloadScores(m_name.text, m_pasword.text));
    }
    // Update is called once per frame
    void Update() {

    }

    IEnumerator DownloadScores(string name, string password) {

        WWWForm form = new WWWForm();
        form.AddField("name", name);
        form.AddField("password", password);

        WWW www = new WWW(Config.LOGINPATH + "DownloadScore.php", form);
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text);
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dict != null && dict.Count > 0) {
                Debug.Log("succed");
            }
            else {
                Debug.Log("failed");
                m_warning.text = "用户名或密码错误";
                CloseWainig(true);
            }
        }
    }
    /// <summary>
    /// 是否要关闭警告
    /// </summary>
    /// <param name="b"></param>
    public void CloseWainig(bool b) {
        // True shows the warning object and false hides it.
        m_warningObj.SetActive(b);
    }
}
