/*
 * Drives account registration, login and the profile picture against PHP endpoints under
 * Config.LOGINPATH, reading input from UI labels and sending the shared UserData record as a form.
 * InsertUserInfor registers in two steps: it checks the name with CheckLogin.php, then validates
 * and uploads. InsertUserInfor2 does the check, validation and upload inside one response handler.
 * The shared isSameName flag and message string carry results between steps, so the name check
 * must finish before validation reads them. A login succeeds when the server returns a non-empty
 * JSON object, and each success ends in an unlock.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
public class WeixinLogin : MonoBehaviour {
    /// <summary>
    /// Leaderboard lines of the form username:scores. Start sizes the array to 20, and
    /// DownloadScores grows it when the server returns more entries.
    /// </summary>
    private string[] m_hiscores;
    /// <summary>
    /// Input labels by position, as the registration code reads them: 0 is the username, 1 the
    /// password, 2 the phone and 3 the email.
    /// </summary>
    public UILabel[] m_text;
    public UILabel m_warningtext;
    public Toggle m_agreetoggle;
    public GameObject m_warningObj;
    public GameObject m_progress;
    /// <summary>
    /// The single record filled by GetUserInforValue or RegisterIfNameIsFree and read by
    /// UploadScore. It is created in Start, so those methods must not run before Start.
    /// </summary>
    private UserData userdata;
    /// <summary>
    /// Warning text built during validation and shown by the caller. The name check also sets it
    /// when the name is taken.
    /// </summary>
    private string message;
    public ModelViewManage m_modelviewmange;
    protected string m_name = string.Empty;
    protected string m_score = string.Empty;
    private WWW www;
    private Texture2D newTexture;
    /// <summary>
    /// filePath and savePath both point to heading.jpg in persistent storage. The file URL form is
    /// used with WWW, and the plain path with File calls.
    /// </summary>
    private string filePath;
    private string savePath;
    public UITexture m_tex;
    public Texture2D head;
    public UILabel m_headingName;
    private string nameString;
    public GameObject information;
    public GameObject loginObject;
    public UILabel m_username;
    public UILabel m_password;
    /// <summary>
    /// Result of the last CheckLogin.php name query. It starts false and keeps its previous value
    /// when a request fails.
    /// </summary>
    private bool isSameName;
    /// <summary>
    /// The sprite's alpha doubles as the chosen sex: above 0.5 records man, otherwise woman.
    /// </summary>
    public UISprite m_sex;
    public GameObject m_print;
    public ModelViewNGUItraggle m_traggle;
    void Start() {
        // Paths are set first because LoadWWW and GetImage read them. With a saved picture the
        // image loads from disk; without one the default head texture is shown. Nothing loads when
        // m_tex is unassigned.
        filePath = "file:///" + Application.persistentDataPath + "/heading.jpg";
        savePath = Application.persistentDataPath + "/heading.jpg";
        m_hiscores = new string[20];
        userdata = new UserData();
        if(m_tex != null) {
            if(File.Exists(savePath)) {
                StartCoroutine("LoadWWW");
            }
            else {
                m_tex.mainTexture = head;
                Debug.Log("heading is no exists!");
            }
        }
    }
    void Update() {
    }
    /// <summary>
    /// 正则表达式
    /// </summary>
    /// <param name="str_Email"></param>
    /// <returns></returns>
    public bool IsEmail(string str_Email) {
        return Regex.IsMatch(str_Email, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
    }
    public bool IsPasswLength(string str_Length) {
        // True only for 6 to 18 characters that are all digits: 123456 passes, while abc123 and
        // 12345 fail.
        return Regex.IsMatch(str_Length, @"^\d{6,18}$");
    }
    public bool IsPassword(string str_password) {
        // Not anchored, so it succeeds if one or more letters are directly followed by a digit
        // anywhere in the text: ab1 and xab1! pass, 1ab fails.
        return Regex.IsMatch(str_password, @"[A-Za-z]+[0-9]");
    }
    private bool CheckString(string input) {
        // Identifier shape: the first character is a letter or underscore, and the rest are
        // letters, digits or underscores. _a1 passes; 1a and an empty string fail.
        return Regex.IsMatch(input, @"^[a-zA-Z_][A-Za-z0-9_]*$");
    }
    public bool IsHandset(string str_handset) {
        // One or more 1s, then one or more of 3, 5, 7 or 8, then exactly nine digits to the end.
        // For example, 13812345678 matches as 1, then 3, then the nine digits 812345678.
        return Regex.IsMatch(str_handset, @"^[1]+[3,5,7,8]+\d{9}$");
    }
    public void Registered() {
        // Starts only the name check on the label 0 text. It can show the taken-name warning, but
        // it neither validates nor uploads.
        StartCoroutine(IsSameUsername(m_text[0].text));
    }
    /// <summary>
    /// 从服务器查询是否已经存在
    /// </summary>
    /// <param name="username"></param>
    /// <returns></returns>
    private IEnumerator IsSameUsername(string username) {
        // Posts only the username to CheckLogin.php. A reply that does not parse to a JSON object
        // counts as free, an empty object also means free, and a non-empty object means taken and
        // shows the warning. On a network error only the log is written, and isSameName keeps its
        // old value.
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        WWW www = new WWW(Config.LOGINPATH + "CheckLogin.php", form);
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text);
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dict == null) {
                Debug.Log("failed");
                isSameName = false;
            }
            else {
                Debug.Log(dict.Count);
                if(dict.Count > 0) {
                    isSameName = true;
                    message = "该用户名已经存在!";
                    m_warningtext.text = message;
                    CloseWainig(true);
                }
                else {
                    isSameName = false;
                }
            }
        }
    }
    /// <summary>
    /// 注册用户信息，存储在服务器中
    /// </summary>
    /// <returns></returns>
    private IEnumerator RegisterIfNameIsFree(string username) {
        // Sends the same query as IsSameUsername but registers inside the reply handler, so no
        // shared flag has to be awaited. A null parse result and an empty object both lead on to
        // validation and upload. Only a non-empty object stops here, with the taken-name warning.
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        WWW www = new WWW(Config.LOGINPATH + "CheckLogin.php", form);
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text + " !!!!!!!!!!!!!");
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dict == null) {
                Debug.Log("zhuce failed!!!");
                isSameName = false;
                message = string.Empty;
                // Reads the stored counter and writes it back plus one, keeping the old value.
                // With no key stored, n is 0 and the stored value becomes 1. The counter advances
                // even when the validation below fails.
                int n = IdNumber++;
                bool ret = IsEmail(m_text[3].text);
                // Username, password and email must be non-empty; the phone may be empty. The
                // emptiness check runs before the email format check, so a form with both problems
                // shows only the first message.
                if(m_text[0].text.Length <= 0 || m_text[1].text.Length <= 0 || m_text[3].text.Length <= 0) {
                    message += "用户名，密码，邮箱,不能为空";
                    m_warningObj.SetActive(true);
                    m_warningtext.text = message;
                }
                else if(!ret) {
                    message += "错误的邮箱格式";
                    m_warningObj.SetActive(true);
                    m_warningtext.text = message;
                }
                else {
                    Debug.Log(SystemInfo.deviceUniqueIdentifier + "_" + n);
                    // The id joins the device identifier and the counter with an underscore, so
                    // ids differ per device and per registration attempt on that device.
                    userdata.id = SystemInfo.deviceUniqueIdentifier + "_" + n;
                    userdata.username = m_text[0].text;
                    userdata.weixinname = string.Empty;
                    userdata.weixinid = string.Empty;
                    userdata.photoimage = string.Empty;
                    userdata.password = m_text[1].text;
                    userdata.tel = m_text[2].text;
                    userdata.email = m_text[3].text;
                    userdata.address = string.Empty;
                    userdata.description = string.Empty;
                    userdata.scores = "0";
                    // An alpha of 1 gives man; 0.3 gives woman.
                    if(m_sex.alpha > 0.5f) {
                        userdata.sex = "man";
                    }
                    else {
                        userdata.sex = "woman";
                    }
                    userdata.country = string.Empty;
                    userdata.city = string.Empty;
                    userdata.province = string.Empty;
                    // The upload starts only after every userdata field is set, because
                    // UploadScore reads them all into the form.
                    StartCoroutine(UploadScore());
                }

            }
            else {
                Debug.Log(dict.Count);
                if(dict.Count > 0) {
                    isSameName = true;
                    message = "该用户名已经存在!";
                    m_warningObj.SetActive(true);
                    m_warningtext.text = message;
                    Debug.Log("该用户名已经存在");
                }
                else {
                    isSameName = false;
                    message = string.Empty;
                    // Same validation and record fill as the null-reply branch above.
                    int n = IdNumber++;
                    bool ret = IsEmail(m_text[3].text);
                    if(m_text[0].text.Length <= 0 || m_text[1].text.Length <= 0 || m_text[3].text.Length <= 0) {
                        message += "用户名，密码，邮箱,不能为空";
                        m_warningObj.SetActive(true);
                        m_warningtext.text = message;
                    }
                    else if(!ret) {
                        message += "错误的邮箱格式";
                        m_warningObj.SetActive(true);
                        m_warningtext.text = message;
                    }
                    else {
                        Debug.Log(SystemInfo.deviceUniqueIdentifier + "_" + n);
                        userdata.id = SystemInfo.deviceUniqueIdentifier + "_" + n;
                        userdata.username = m_text[0].text;
                        userdata.weixinname = string.Empty;
                        userdata.weixinid = string.Empty;
                        userdata.photoimage = string.Empty;
                        userdata.password = m_text[1].text;
                        userdata.tel = m_text[2].text;
                        userdata.email = m_text[3].text;
                        userdata.address = string.Empty;
                        userdata.description = string.Empty;
                        userdata.scores = "0";
                        if(m_sex.alpha > 0.5f) {
                            userdata.sex = "man";
                        }
                        else {
                            userdata.sex = "woman";
                        }
                        userdata.country = string.Empty;
                        userdata.city = string.Empty;
                        userdata.province = string.Empty;
                        StartCoroutine(UploadScore());
                    }
                }
            }
        }
    }
    /// <summary>
    /// 获得用户输入信息的合法性
    /// 不能为空
    /// 获取服务器上用户的usersname，比较
    /// </summary>
    /// <returns></returns>
    bool GetUserInforValue() {

        // Relies on isSameName from a finished name check. If the name was taken, it returns false
        // and leaves message as the check set it. Otherwise it validates and fills userdata the
        // same way RegisterIfNameIsFree does. The difference is that on failure it only sets
        // message and returns false, leaving the caller to show the warning.
        if(!isSameName) {
            Debug.Log("getuserinforvalue!!!!!!");
            message = string.Empty;
            // The counter is taken before validation, so a rejected form still uses up a number.
            int n = IdNumber++;
            if(m_text[0].text.Length <= 0 || m_text[1].text.Length <= 0 || m_text[3].text.Length <= 0) {
                message += "用户名，密码，邮箱,不能为空";
                return false;
            }
            bool ret = IsEmail(m_text[3].text);
            if(!ret) {
                message += "错误的邮箱格式";
                return false;
            }
            Debug.Log(SystemInfo.deviceUniqueIdentifier + "_" + n);
            userdata.id = SystemInfo.deviceUniqueIdentifier + "_" + n;
            userdata.username = m_text[0].text;
            userdata.weixinname = string.Empty;
            userdata.weixinid = string.Empty;
            userdata.photoimage = string.Empty;
            userdata.password = m_text[1].text;
            userdata.tel = m_text[2].text;
            userdata.email = m_text[3].text;
            userdata.address = string.Empty;
            userdata.description = string.Empty;
            userdata.scores = "0";
            if(m_sex.alpha > 0.5f) {
                userdata.sex = "man";
            }
            else {
                userdata.sex = "woman";
            }
            userdata.country = string.Empty;
            userdata.city = string.Empty;
            userdata.province = string.Empty;
            return true;

        }
        return false;
    }
    /// <summary>
    /// 关闭警告信息
    /// </summary>
    /// <param name="b"></param>
    public void CloseWainig(bool b) {
        // True shows the warning object and false hides it.
        m_warningObj.SetActive(b);
    }
    /// <summary>
    /// 上传注册信息
    /// </summary>
    public void InsertUserInfor() {
        StartCoroutine(InsertUserInforAfterNameCheck());
    }
    /// <summary>
    /// Yielding on the nested coroutine makes the name check complete before CheckValue reads
    /// isSameName; without the wait, validation would see the previous result. On failure the
    /// message from the check or the validation is shown, and nothing is uploaded.
    /// </summary>
    IEnumerator InsertUserInforAfterNameCheck() {
        // 获取服务器上用户的信息
        yield return StartCoroutine(IsSameUsername(m_text[0].text));
        //获得用户的合法信息是
        if(!CheckValue()) {
            m_warningtext.text = message;
            CloseWainig(true);
            yield break;
        }
        StartCoroutine(UploadScore());
    }
    /// <summary>
    /// 上传注册信息
    /// </summary>
    public void InsertUserInfor2() {
        // Registration entry that checks the name and registers within one request handler.
        StartCoroutine(RegisterIfNameIsFree(m_text[0].text));
    }
    public void UpdateValueFromMySQL() {
        // Refreshes m_hiscores from DownloadScores.php.
        StartCoroutine(DownloadScores(m_name, m_score));
    }
    /// <summary>
    /// 检测用户名密码
    /// </summary>
    public void CheckUserFromMySQL() {
        // Logs in with the unionid currently held by shareShouquan, sending no password.
        StartCoroutine(CheckUserName(shareShouquan.GetUserData().unionid, string.Empty));
    }
    bool CheckValue() {
        // Same result as GetUserInforValue.
        if(!GetUserInforValue()) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 上传注册信息到服务器
    /// </summary>
    /// <returns></returns>
    IEnumerator UploadScore() {
        Debug.Log("shang chuang shuju!");
        // Posts every userdata field under its own name, so userdata must be filled first. Success
        // is recognised only by the word successfully in the reply text. Any other reply shows the
        // registration-failed warning, and a network error is only logged.
        WWWForm form = new WWWForm();

        form.AddField("id", userdata.id);
        form.AddField("username", userdata.username);
        form.AddField("weixinid", userdata.weixinid);
        form.AddField("weixinname", userdata.weixinname);
        form.AddField("photoimage", userdata.photoimage);
        form.AddField("password", userdata.password);
        form.AddField("tel", userdata.tel);
        form.AddField("email", userdata.email);
        form.AddField("address", userdata.address);
        form.AddField("description", userdata.description);
        form.AddField("scores", userdata.scores);
        form.AddField("sex", userdata.sex);
        form.AddField("country", userdata.country);
        form.AddField("city", userdata.city);
        form.AddField("province", userdata.province);

        WWW www = new WWW(Config.LOGINPATH + "UploadScore.php", form);
        yield return www;
        Debug.Log(userdata.id);
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text);
            if(www.text.Contains("successfully")) {
                Debug.Log("succed");
                information.SetActive(false);
                // Unlocking goes to m_modelviewmange when it is assigned and otherwise falls back
                // to this class's SucceedUnLock. Every login path makes the same choice.
                if(m_modelviewmange != null) {
                    m_modelviewmange.SucceedUnLock();
                }
                else {
                    SucceedUnLock();
                }

            }
            else {
                Debug.Log("failed~~~");
                m_warningtext.text = "注册失败，请重新注册";
                CloseWainig(true);
            }
        }
    }
    /// <summary>
    /// 用微信验证用户名
    /// </summary>
    /// <param name="weixinid"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    IEnumerator CheckUserName(string weixinid, string password) {
        Debug.Log(weixinid + " id");
        // Posts only weixinid to DownloadScore.php. A non-empty JSON object means the account
        // exists: the progress, information and login panels are hidden and the app unlocks. Every
        // other outcome only hides the progress indicator and shows no warning.
        WWWForm form = new WWWForm();
        form.AddField("weixinid", weixinid);
        WWW www = new WWW(Config.LOGINPATH + "DownloadScore.php", form);
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
            m_progress.SetActive(false);
        }
        else {
            Debug.Log(www.text);
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dict == null) {
                Debug.Log("weixin failed!!!");
                m_progress.SetActive(false);
            }
            else {
                Debug.Log(dict.Count);
                if(dict.Count > 0) {
                    m_progress.SetActive(false);
                    Debug.Log("succed");
                    information.SetActive(false);
                    loginObject.SetActive(false);
                    if(m_modelviewmange != null) {
                        m_modelviewmange.SucceedUnLock();
                    }
                    else {
                        SucceedUnLock();
                    }
                }
                else {
                    Debug.Log("failed");
                    m_progress.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 微信验证成功之后在登陆界面查看是否已经有登陆信息
    /// </summary>
    public void CheakLoginInformation() {
        string username = string.Empty;
        string password = string.Empty;
        // Unassigned labels fall back to empty strings, so the request is still sent.
        if(m_username != null) {
            username = m_username.text;
        }
        if(m_password != null) {
            password = m_password.text;
        }
        StartCoroutine(CheckUserNameLogin(username, password));
    }
    /// <summary>
    /// 用手输入用户的信息
    /// </summary>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    IEnumerator CheckUserNameLogin(string username, string password) {
        Debug.Log(username + " id");
        // Posts the username and password to CheckLogin.php, the endpoint the name check calls
        // with only a username. A non-empty object means success. A null parse result or an empty
        // object shows the wrong-credentials warning.
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        WWW www = new WWW(Config.LOGINPATH + "CheckLogin.php", form);
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text);
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            if(dict == null) {
                Debug.Log("failed");
                m_progress.SetActive(false);
                m_warningtext.text = "用户名或密码错误";
                CloseWainig(true);
            }
            else {
                if(dict.Count > 0) {
                    Debug.Log("succed");
                    loginObject.SetActive(false);
                    if(m_modelviewmange != null) {
                        m_modelviewmange.SucceedUnLock();
                    }
                    else {
                        SucceedUnLock();
                    }
                }
                else {
                    Debug.Log("failed");
                    m_warningtext.text = "用户名或密码错误";
                    CloseWainig(true);
                }
            }
        }
    }
    /// <summary>
    /// 从数据库读取分数
    /// </summary>
    /// <param name="name"></param>
    /// <param name="score"></param>
    /// <returns></returns>
    IEnumerator DownloadScores(string name, string score) {
        // Fetches all entries with a plain GET and no form.
        WWW www = new WWW(Config.LOGINPATH + "DownloadScores.php");
        yield return www;
        if(www.error != null) {
            Debug.LogError(www.error);
        }
        else {
            Debug.Log(www.text);
            Dictionary<string, object> dict = MiniJSON2.Json.Deserialize(www.text) as Dictionary<string, object>;
            // index follows the dictionary's value enumeration order.
            int index = 0;
            if(dict == null) {
                Debug.Log("failed");
                yield break;
            }
            // The array only grows. With 25 entries it is replaced by a 25-slot array. With 12
            // entries, slots 0 to 11 of the existing 20 are overwritten and the rest keep their
            // old lines.
            if(dict.Count > m_hiscores.Length) {
                m_hiscores = new string[dict.Count];
            }
            foreach(object v in dict.Values) {
                UserData user = new UserData();
                // Copies matching fields of each value into a fresh UserData, which supplies the
                // username:scores line.
                MiniJSON2.Json.ToObject(user, v);
                Debug.Log(user.username + ":" + user.scores);
                m_hiscores[index] = user.username + ":" + user.scores;

                index++;
            }
        }
    }
    /// <summary>
    /// 计算id的数量
    /// </summary>
    public static int IdNumber {
        get {
            // Backed by the PlayerPrefs key id, so the counter survives restarts. A missing key
            // reads as 0.
            return PlayerPrefs.GetInt("id");
        }
        set { PlayerPrefs.SetInt("id", value); }
    }
    public void SucceedUnLock() {
        Debug.Log("********succeed unlocked the app");
        // Persists lock = 1 in PlayerPrefs, then shows m_print and calls m_traggle.Reset(19, true)
        // when those are assigned.
        PlayerPrefs.SetInt("lock", 1);
        if(m_print != null) {
            m_print.SetActive(true);
        }
        if(m_traggle != null) {
            m_traggle.Reset(19, true);
        }
    }
    public void SetHeadingImage() {
        // Started by name, like LoadWWW, so StopCoroutine with the same string can halt it.
        StartCoroutine("GetImage");
    }
    /// <summary>
    /// 获得头像，存储在本地
    /// </summary>
    IEnumerator GetImage() {
        // Takes the URL and nickname from shareShouquan. The nickname is saved before the download
        // so that LoadWWW can show it.
        string url = shareShouquan.GetUserData().headimgurl;
        PlayerPrefs.SetString("headingName", shareShouquan.GetUserData().nickname);
        www = new WWW(url);
        yield return www;
        if(www.error != null) {
            Debug.Log(www.error);
            yield break;
        }
        newTexture = www.texture;

        // The downloaded image is re-encoded as PNG and overwrites the file at savePath. On a
        // download error the old file stays and nothing is reloaded.
        byte[] pngData = newTexture.EncodeToPNG();

        File.WriteAllBytes(savePath, pngData);

        // Reloads from disk instead of using newTexture, so the picture is always displayed
        // through the same path Start uses.
        StartCoroutine("LoadWWW");
    }
    /// <summary>
    /// 载入头像
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadWWW() {
        // Reads the saved picture through the file URL. The name label changes only when GetImage
        // has saved a nickname. On a read error neither the texture nor the name changes.
        WWW www = new WWW(filePath);
        yield return www;
        if(www.error == null) {
            if(m_tex != null) {
                m_tex.mainTexture = www.texture;
            }
            if(m_headingName != null && PlayerPrefs.HasKey("headingName")) {
                m_headingName.text = PlayerPrefs.GetString("headingName");
            }
        }
        else {
            Debug.Log(www.error);
        }

    }
}
