/*
 * Starts one local web server for the whole test run and points Config's login, upload and image
 * addresses at it before each test, so that uploads, pages and sign-ins made by the code under
 * test reach it. Helpers register a user through the score upload script and build the sharing and
 * account components with the UI objects they read.
 */
using System.Linq;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

/// <summary>Runs the server stand-in and points Config's public addresses at it.</summary>
public abstract class ServerTest : EngineTest
{
    /// <summary>
    /// The field is static, so the server starts once and every test shares it. Its address is read
    /// back from the first URL it reports.
    /// </summary>
    static readonly WebApplication server = PhpServer.Start(0);
    protected static readonly string serverUrl = server.Urls.First();

    protected ServerTest()
    {
        // The addresses are reset in the constructor because some tests change them, such as the
        // failed upload that redirects WEB_URL, and each test must start from the server's.
        Config.LOGINPATH = serverUrl + "/";
        Config.WEB_URL = serverUrl + "/UpLoad/UnityUpload.php";
        Config.IMAGEPATH = serverUrl + "/UpLoad/";
    }

    protected static void AddUser(string id, string username, string password, string weixinid = "")
    {
        WWWForm form = new WWWForm();
        form.AddField("id", id);
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("weixinid", weixinid);
        form.AddField("scores", "7");
        // Every user is added with scores 7, and the reply must contain successfully.
        Assert(new WWW(Config.LOGINPATH + "UploadScore.php", form).text.Contains("successfully"));
    }

    static void Assert(bool ok)
    {
        // The assertion is qualified with its namespace because, inside this class, Assert names
        // this method.
        Xunit.Assert.True(ok);
    }

    protected static UILabel Label(string text = "")
    {
        UILabel label = Obj("label").AddComponent<UILabel>();
        label.text = text;
        return label;
    }

    /// <summary>Demo with its ShareSDK and failure message, as the share and sign-in scenes hold it.</summary>
    protected static Demo Sharing()
    {
        return Make<Demo>(d =>
        {
            d.gameObject.AddComponent<cn.sharesdk.unity3d.ShareSDK>();
            d.failedObj = Obj("failed", false);
            d.error = Label();
        });
    }

    /// <summary>The account panel as the login scenes hold it.</summary>
    protected static WeixinLogin Login(ModelViewManage manage = null)
    {
        return Make<WeixinLogin>(w =>
        {
            // Four labels for the account text fields. The default head is a 2 by 2 texture, named
            // so checks can tell it apart.
            w.m_text = new[] { Label(), Label(), Label(), Label() };
            w.m_warningtext = Label();
            w.m_warningObj = Obj("warning", false);
            w.m_progress = Obj("progress");
            w.information = Obj("information");
            w.loginObject = Obj("login");
            w.m_sex = Obj("sex").AddComponent<UISprite>();
            w.m_print = Obj("print", false);
            w.m_username = Label();
            w.m_password = Label();
            w.m_tex = Obj("head").AddComponent<UITexture>();
            w.head = new Texture2D(2, 2) { name = "default head" };
            w.m_headingName = Label();
            w.m_modelviewmange = manage;
        });
    }
}
