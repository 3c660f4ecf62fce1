/*
 * Checks DownloadManager's network checks, page fetch and file size, the scene switching buttons
 * and loading bars, the back-key quit handling, and the first-visit help panels with their
 * switches. Scenes are observed through Application.loadedLevelName after stepping frames. Key
 * presses, the offline state and quit requests go through Engine's hooks and flags.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SceneTests : ServerTest
{
    [Fact]
    public void J2_offline_shows_the_warning_once_under_the_root_and_online_answers_true()
    {
        // The warning is expected as a child of the object carrying UIRoot, so the root is created
        // before any check runs.
        GameObject root = Obj("UI Root");
        root.AddComponent<UIRoot>();
        Make<DownloadManager>(d => d.NoInternetWaining = Engine.MakePrefab(new GameObject("NoInternetWarning")));
        // While online, both checks answer true and add nothing under the root.
        Assert.True(DownloadManager.CheckInternet());
        Assert.True(DownloadManager.InitCheckInternet());
        Assert.Equal(0, root.transform.childCount);
        Engine.offline = true;
        // InitCheckInternet reports offline without showing anything. CheckInternet shows the
        // warning, and a second call adds no second copy.
        Assert.False(DownloadManager.InitCheckInternet());
        Assert.Equal(0, root.transform.childCount);
        Assert.False(DownloadManager.CheckInternet());
        Assert.False(DownloadManager.CheckInternet());
        Assert.Equal(1, root.transform.childCount);
        Assert.Equal("NoInternetWarning(Clone)", root.transform.GetChild(0).name);
    }

    [Fact]
    public void J3_page_text_or_empty_on_failure_and_local_file_size()
    {
        string page = Path.Combine(dataDir, "page.html");
        File.WriteAllText(page, "<p>hello</p>");
        string scores = Config.LOGINPATH + "DownloadScores.php";
        // The fetch returns the same text as a direct request. A refused connection on port 9
        // yields an empty string.
        Assert.Equal(new WWW(scores).text, DownloadManager.GetUrltoHtml(scores));
        Assert.Equal(string.Empty, DownloadManager.GetUrltoHtml("http://127.0.0.1:9/refused"));
        DownloadManager dm = Make<DownloadManager>();
        // The page holds 12 ASCII characters, which File.WriteAllText stores as 12 bytes, so the
        // reported size is 12.
        Assert.Equal(12, dm.GetBytesOfLocalFile(new DownloadFileVo { localUrl = page }));
    }

    [Fact]
    public void J21_scenes_load_by_button_and_loading_bars_fill_before_activation()
    {
        Make<SceneManage>().GoToNextScene("ARScene");
        // GoToNextScene takes effect after one frame.
        Engine.Step();
        Assert.Equal("ARScene", Application.loadedLevelName);

        LoadingScene loading = Make<LoadingScene>(l => l.sceneName = "ModelView");
        // With m_isescape left false, Escape loads nothing. The second loader sets it and is given
        // a frame before the press, which then loads ModelView.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("ARScene", Application.loadedLevelName);
        loading = Make<LoadingScene>(l => { l.sceneName = "ModelView"; l.m_isescape = true; });
        Engine.Step();
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal("ModelView", Application.loadedLevelName);
        // A click on a loader loads its scene after one frame.
        Send(Make<LoadingScene>(l => l.sceneName = "StartScene"), "OnClick");
        Engine.Step();
        Assert.Equal("StartScene", Application.loadedLevelName);

        // Each origin recorded by SetSenceName leads to Setting. The back button then returns to
        // loading1, loading2 or StartScene for AR, ViewModel and About in turn.
        foreach (string from in new[] { "AR", "ViewModel", "About" })
        {
            Send(Make<SetSenceName>(s => s.name = from), "OnClick");
            Engine.Step();
            Assert.Equal("Setting", Application.loadedLevelName);
            Send(Make<SettingBack>(), "OnClick");
            Engine.Step();
            Assert.Equal(from == "AR" ? "loading1" : from == "ViewModel" ? "loading2" : "StartScene", Application.loadedLevelName);
        }

        UIScrollBar bar = Obj("bar").AddComponent<UIScrollBar>();
        UILabel percent = Make<SetPercent>(p => { p.gameObject.AddComponent<UILabel>(); p.bar = bar; }).GetComponent<UILabel>();
        // After 25 frames, AsynLoading has filled the bar to about half without switching scenes,
        // and SetPercent mirrors the bar as text ending in a percent sign. Thirty frames later
        // ARScene is loaded.
        Make<AsynLoading>(a => { a.progress = bar; a.LoadingName = "ARScene"; });
        Engine.Step(25);
        Assert.Equal("StartScene", Application.loadedLevelName);
        Assert.InRange(bar.barSize, 0.4f, 0.6f);
        Assert.EndsWith(" %", percent.text);
        Engine.Step(30);
        Assert.Equal("ARScene", Application.loadedLevelName);

        UIProgressBar progress = Obj("progress").AddComponent<UIProgressBar>();
        Make<SceneLoading>(s => { s.progress = progress; s.LoadingName = "ModelView"; });
        // SceneLoading fills its bar to 1 while ARScene is still the loaded level. ModelView
        // activates only a few frames after that.
        Engine.StepUntil(() => progress.value >= 1f, 300);
        Assert.Equal("ARScene", Application.loadedLevelName);
        Engine.Step(3);
        Assert.Equal("ModelView", Application.loadedLevelName);
    }

    [Fact]
    public void J22_back_twice_within_three_seconds_quits_and_the_dialog_cancels_or_quits()
    {
        // The prompt starts hidden, and the first Escape shows it.
        AndroidCloseApp close = Make<AndroidCloseApp>(c => c.m_quit = Obj("prompt", false));
        Engine.Step();
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(close.m_quit.activeSelf);
        // The frame count comes from deltaTime so that just over three seconds pass; at 0.02
        // seconds per frame this is 155 frames. The prompt has hidden by then without any quit
        // request.
        Engine.Step((int)(3.1f / Time.deltaTime));
        Assert.False(close.m_quit.activeSelf);
        Assert.False(Engine.quitRequested);
        // Two presses 50 frames apart fall within the window and request the quit.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(50);
        Engine.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.True(Engine.quitRequested);

        Engine.quitRequested = false;
        // The dialog fills its label when it starts. OnEnter requests the quit, and OnCencel
        // destroys the dialog, which compares equal to null after a frame.
        GobackAndroid dialog = Make<GobackAndroid>(g => g.label = g.gameObject.AddComponent<UILabel>());
        Engine.Step();
        Assert.Equal("是否退出程序？", dialog.label.text);
        dialog.OnEnter();
        Assert.True(Engine.quitRequested);
        dialog.OnCencel();
        Engine.Step();
        Assert.True(dialog == null);
    }

    [Fact]
    public void J24_help_shows_on_the_first_visit_of_each_scene_and_hides_after_a_second()
    {
        // The help shows on the first visit of a scene. A second FirstObject for the same scene
        // hides its showing help, while one set to ModelView still shows its own.
        FirstObject ar = Make<FirstObject>(f => f.help = Obj("help", false));
        Engine.Step();
        Assert.True(ar.help.activeSelf);
        FirstObject arAgain = Make<FirstObject>(f => f.help = Obj("help"));
        FirstObject view = Make<FirstObject>(f => { f.help = Obj("help", false); f.name = FirstObject.senceName.ModelView; });
        Engine.Step();
        Assert.False(arAgain.help.activeSelf);
        Assert.True(view.help.activeSelf);

        // The first two helps start inactive and are shown on start-up. hideUI(1) hides entry 1
        // after 40 to 60 frames. hideUI(7), beyond the three entries, must leave no exception line
        // in the log.
        UIhelp help = Make<UIhelp>(h => h.m_objecthelp = new[] { Obj("h0", false), Obj("h1", false), Obj("h2") });
        Engine.Step();
        Assert.True(help.m_objecthelp[0].activeSelf && help.m_objecthelp[1].activeSelf);
        help.hideUI(1);
        help.hideUI(7);
        Engine.Step(40);
        Assert.True(help.m_objecthelp[1].activeSelf);
        Engine.Step(20);
        Assert.False(help.m_objecthelp[1].activeSelf);
        Assert.True(help.m_objecthelp[0].activeSelf && help.m_objecthelp[2].activeSelf);
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));

        // Setting with isOn shows the help and hides the camera on click. One without isOn,
        // sharing the same objects, reverses both.
        Setting on = Make<Setting>(s => { s.isOn = true; s.help = Obj("help", false); s.m_camera = Obj("camera"); });
        Send(on, "OnClick");
        Assert.True(on.help.activeSelf);
        Assert.False(on.m_camera.activeSelf);
        Setting off = Make<Setting>(s => { s.help = on.help; s.m_camera = on.m_camera; });
        Send(off, "OnClick");
        Assert.False(on.help.activeSelf);
        Assert.True(on.m_camera.activeSelf);
    }
}
