using System;
using System.Collections;
using System.IO;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : ServerTest
{
    static string Unique(string prefix)
    {
        // Eight hex digits from a fresh GUID make collisions between tests unlikely.
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    void Fill(WeixinLogin w, string name, string password, string email)
    {
        // The panel's fields are read in this order: name, password, phone, email.
        w.m_text[0].text = name;
        w.m_text[1].text = password;
        w.m_text[2].text = "13800000000";
        w.m_text[3].text = email;
    }

    [Fact]
    public void J18_register_warns_on_taken_name_empty_field_and_bad_email_then_stores_and_unlocks()
    {
        string taken = Unique("taken");
        AddUser(Unique("id"), taken, "pw1");
        WeixinLogin w = Login();
        Engine.Step();
        string name = Unique("new");
        Fill(w, name, "pw2", "");
        w.InsertUserInfor();
        Engine.Step(2);
        // An empty email is enough to trigger the empty-field warning, before any server call.
        Assert.Equal("用户名，密码，邮箱,不能为空", w.m_warningtext.text);
        w.CloseWainig(false);
        Assert.False(w.m_warningObj.activeSelf);

        Fill(w, taken, "pw1", "a@b.cn");
        // A name that already exists opens the warning panel instead of registering.
        w.Registered();
        Engine.Step(2);
        Assert.True(w.m_warningObj.activeSelf);
        Fill(w, name, "pw2", "not-an-email");
        w.InsertUserInfor2();
        Engine.Step(2);
        Assert.Equal("错误的邮箱格式", w.m_warningtext.text);
        // A badly formed email blocks registration, so lock is not set.
        Assert.NotEqual(1, PlayerPrefs.GetInt("lock"));

        Fill(w, name, "pw2", "kid@example.cn");
        w.InsertUserInfor2();
        Assert.True(Engine.StepUntil(() => PlayerPrefs.GetInt("lock") == 1, 10));
        Assert.False(w.information.activeSelf);
        Assert.True(w.m_print.activeSelf);
        // The server's full user list now holds the new name; its replies never carry passwords.
        Assert.Contains(name, new WWW(Config.LOGINPATH + "DownloadScores.php").text);

        // InsertUserInfor refuses a taken name and stores a new one.
        PlayerPrefs.DeleteKey("lock");
        Fill(w, taken, "pw3", "third@example.cn");
        w.InsertUserInfor();
        // Three frames give the name check a server round trip before the warning is read.
        Engine.Step(3);
        Assert.Equal("该用户名已经存在!", w.m_warningtext.text);
        Assert.NotEqual(1, PlayerPrefs.GetInt("lock"));
        Fill(w, Unique("third"), "pw3", "third@example.cn");
        w.InsertUserInfor();
        Assert.True(Engine.StepUntil(() => PlayerPrefs.GetInt("lock") == 1, 10));
    }

    [Fact]
    public void J19_login_unlocks_with_the_right_password_and_warns_with_a_wrong_one()
    {
        string name = Unique("kid");
        AddUser(Unique("id"), name, "secret1");
        CheckLogin gate = Make<CheckLogin>(c =>
        {
            c.unLockObject = Obj("unlocked", false);
            c.m_login = Obj("login panel", false);
        });
        WeixinLogin w = Login();
        Engine.Step();
        // Before any login the gate opens the login panel and keeps the unlocked content hidden.
        Send(gate, "OnClick");
        Assert.True(gate.m_login.activeSelf);
        Assert.False(gate.unLockObject.activeSelf);
        w.m_username.text = name;
        w.m_password.text = "wrong";
        w.CheakLoginInformation();
        Engine.Step(2);
        Assert.Equal("用户名或密码错误", w.m_warningtext.text);
        Assert.True(w.m_warningObj.activeSelf);
        Assert.NotEqual(1, PlayerPrefs.GetInt("lock"));

        w.m_password.text = "secret1";
        w.CheakLoginInformation();
        Assert.True(Engine.StepUntil(() => PlayerPrefs.GetInt("lock") == 1, 10));
        Assert.False(w.loginObject.activeSelf);
        Engine.Step();
        Send(gate, "OnClick");
        // After login the same click shows the unlocked content.
        Assert.True(gate.unLockObject.activeSelf);
        Assert.False(gate.m_login.activeSelf);
        SettingUI settingPage = Make<SettingUI>(c =>
        {
            c.showtextTrue = c.showtextFalse = c.setchineseTrue = c.setenglishTrue = Obj();
            c.audiobgTrue = c.audiobgFalse = c.audioallTrue = c.audioallFalse = Obj();
            c.unLockPlane = Obj("unlock plane", false);
        });
        Engine.Step();
        // A settings page built after login shows its unlock plane at start, read from lock.
        Assert.True(settingPage.unLockPlane.activeSelf);

        login l = Make<login>(c =>
        {
            c.m_name = Obj("name").AddComponent<Text>();
            c.m_pasword = Obj("password").AddComponent<InputField>();
            c.m_warning = Obj("warning text").AddComponent<Text>();
            c.m_warningObj = Obj("warning", false);
        });
        l.m_name.text = name;
        l.m_pasword.text = "nope";
        l.Checklogin();
        Engine.Step(2);
        Assert.Equal("用户名或密码错误", l.m_warning.text);
        l.CloseWainig(false);
        l.m_pasword.text = "secret1";
        l.Checklogin();
        Engine.Step(2);
        Assert.False(l.m_warningObj.activeSelf);
        Assert.Contains("succed", Engine.log);
        // The password is only sent to the server, which drops password fields from every answer,
        // so no logged reply shows it.
        Assert.DoesNotContain(Engine.log, line => line.Contains("secret1")); // no reply carries the password

    }

    [Fact]
    public void J20_scores_come_from_the_server_and_a_saved_avatar_shows_at_start()
    {
        string[] names = new string[21];
        for (int i = 0; i < names.Length; i++) AddUser(Unique("id"), names[i] = Unique("score"), "pw");
        WeixinLogin w = Login();
        Engine.Step();
        // Without a saved avatar the panel shows the default head.
        Assert.Equal("default head", w.m_tex.mainTexture.name);
        w.UpdateValueFromMySQL();
        Engine.Step(2);
        // Every one of the 21 seeded users appears in the score list as name:7.
        Assert.All(names, name => Assert.Contains(name + ":7", (string[])Field(w, "m_hiscores")));

        File.WriteAllBytes(Path.Combine(dataDir, "heading.jpg"), new Texture2D(3, 5).EncodeToPNG());
        PlayerPrefs.SetString("headingName", "Mia");
        WeixinLogin again = Login();
        Engine.Step(3);
        // The new panel loads the saved 3x5 image at start: height 5.
        Assert.Equal(5, again.m_tex.mainTexture.height);
        Assert.Equal("Mia", again.m_headingName.text);
    }

    /// <summary>The sign-in parts of a scene: Demo with its ShareSDK, the account panel and shareShouquan.</summary>
    Demo SignIn(WeixinLogin w)
    {
        // shareShouquan is made first, as the sign-in stores the WeChat profile there.
        Make<shareShouquan>();
        Demo demo = Sharing();
        demo.m_progress = w.m_progress;
        demo.m_weixinlogin = w;
        demo.m_login = Obj("login");
        return demo;
    }

    static string UploadAvatar()
    {
        string name = Guid.NewGuid().ToString("N");
        WWWForm form = new WWWForm();
        form.AddField("Name", name);
        // A 4x6 JPEG, so the avatar's height of 6 can be checked after sign-in.
        form.AddBinaryData("post", new Texture2D(4, 6).EncodeToJPG());
        Assert.Null(new WWW(Config.WEB_URL, form).error);
        // The upload route serves the image back under this name with a .jpg extension.
        return Config.IMAGEPATH + name + ".jpg";
    }

    static Hashtable Profile(string unionid, string avatar)
    {
        Hashtable p = new Hashtable();
        // Fields the tests don't check hold their own names; nickname, unionid and avatar URL
        // carry the values asserted on.
        foreach (string f in new[] { "country", "province", "openid", "privilege", "city", "sex", "language" }) p[f] = f;
        p["nickname"] = "Xiao Ming";
        p["unionid"] = unionid;
        p["headimgurl"] = avatar;
        return p;
    }

    [Fact]
    public void J17_wechat_sign_in_stores_the_profile_unlocks_checks_the_account_and_saves_the_avatar()
    {
        string unionid = Unique("wx");
        // The fourth argument links this account to the WeChat unionid, so the sign-in finds it on
        // the server.
        AddUser(Unique("id"), Unique("wxuser"), "", unionid);
        WeixinLogin w = Login();
        Demo demo = SignIn(w);
        Engine.Step();
        ShareSDK.weChatAccount = Profile(unionid, UploadAvatar());
        try
        {
            demo.GetUserInfor();
            Assert.Equal(unionid, shareShouquan.GetUserData().unionid);
            Assert.Equal(1, PlayerPrefs.GetInt("lock"));
            Assert.False(demo.m_login.activeSelf);
            Assert.True(Engine.StepUntil(() => w.m_headingName.text == "Xiao Ming", 10));
            // The avatar is fetched from the upload URL: the 4x6 image gives height 6.
            Assert.Equal(6, w.m_tex.mainTexture.height);
            Assert.True(File.Exists(Path.Combine(dataDir, "heading.jpg")));
            Assert.False(w.m_progress.activeSelf);
            Assert.False(w.loginObject.activeSelf); // the account was found on the server
            Assert.True(demo.IsClientValid());

            ShareSDK.weChatAccount = null;
            // Without a WeChat account the call leaves the progress panel closed.
            demo.GetUserInfor();
            Assert.False(w.m_progress.activeSelf);
        }
        finally
        {
            // weChatAccount is static, so it is cleared even on failure to keep the profile out of
            // other tests.
            ShareSDK.weChatAccount = null;
        }
    }

    [Fact]
    public void J8_unlock_in_the_viewer_signs_in_and_switches_the_indicator_to_the_unlocked_row()
    {
        string unionid = Unique("wx");
        AddUser(Unique("id"), Unique("viewer"), "", unionid);
        ModelViewerScene scene = ModelViewerScene.Build();
        WeixinLogin w = Login(scene.manage);
        scene.manage.m_demo = SignIn(w);
        // The viewer's narration must be ready before next is pressed.
        Assert.True(scene.WaitForNarration());
        scene.manage.next();
        Engine.Step();
        scene.traggle.m_lock.SetActive(true);
        ShareSDK.weChatAccount = Profile(unionid, UploadAvatar());
        try
        {
            scene.manage.UnLock();
            Assert.True(Engine.StepUntil(() => !scene.traggle.m_lock.activeSelf, 10));
            Assert.Equal(1, PlayerPrefs.GetInt("lock"));
            Assert.True(scene.traggle.m_unlock.activeSelf);
            Assert.Equal(1f, scene.traggle.m_unlockedSprite[1].alpha);
            // In the unlocked row entry 1 is lit at full alpha and entry 0 is dimmed to 0.5.
            Assert.Equal(0.5f, scene.traggle.m_unlockedSprite[0].alpha);
        }
        finally
        {
            ShareSDK.weChatAccount = null;
        }
    }
}
