/*
 * Exercises the NGUI and UGUI screenshot components, the blur toggles, the picture saver and the
 * sharing flow against the server ServerTest starts. A shot is written under a name built from the
 * shot counter and the date, then shown on a texture or sprite with the camera's box blur on, and
 * uploaded so that Uploaded can fetch it from Config.IMAGEPATH. Sharing reports its steps through
 * Engine.log, which the tests search for the page address and the success lines.
 */
using System;
using System.IO;
using System.Linq;
using cn.sharesdk.unity3d;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoTests : ServerTest
{
    /// <summary>
    /// The blur starts disabled, so the test can see a shot turn it on.
    /// </summary>
    static Camera BlurCamera()
    {
        GameObject go = Obj("Camera");
        go.AddComponent<BoxBlurShaderCtrl>().enabled = false;
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// Builds the expected file name from the prefix, the name, ScreenShotNumber and the date in
    /// dd-MM-yy form. The counter is read at call time, so the name must be built after the shot it
    /// describes.
    /// </summary>
    static string ShotPath(string name)
    {
        return "D:/" + name + "_" + ScreenshotManager.ScreenShotNumber + "_" + DateTime.Now.ToString("dd-MM-yy") + ".jpg";
    }

    /// <summary>
    /// A file counts as uploaded when fetching it from the image folder returns no error.
    /// </summary>
    static bool Uploaded(string name)
    {
        return new WWW(Config.IMAGEPATH + name + ".jpg").error == null;
    }

    /// <summary>
    /// The share panel, image, slider and failure message start inactive, so the tests can see each
    /// one switched on.
    /// </summary>
    ShotCameraNGUI Camera(Demo demo)
    {
        return Make<ShotCameraNGUI>(s =>
        {
            s.m_obj = Obj("photo");
            s.m_tex = Obj("tex").AddComponent<UITexture>();
            s.camera = BlurCamera();
            s.m_sharepanel = Obj("share panel", false);
            s.image = Obj("image", false);
            s.slider = Obj("slider", false);
            s.m_slider = s.slider.AddComponent<UISlider>();
            s.m_demo = demo;
            s.failedObj = Obj("upload failed", false);
            s.error = Label();
        });
    }

    [Fact]
    public void J15_shot_saves_the_capture_and_shows_it_blurred_and_the_variants_upload()
    {
        ShotCameraNGUI shot = Camera(Sharing());
        Engine.Step();
        Assert.False(shot.m_obj.activeSelf);
        shot.shot("card");
        Engine.Step(2);
        Assert.True(File.Exists(ShotPath("card")));
        Assert.True(shot.m_obj.activeSelf);
        Assert.Equal(Screen.width, shot.m_tex.mainTexture.width);
        BoxBlurShaderCtrl blur = shot.camera.GetComponent<BoxBlurShaderCtrl>();
        Assert.True(blur.enabled);
        // SetCameraBlur on click, and SetBoxBlur's two methods, toggle the same blur component
        // that the shot enabled.
        SetCameraBlur unblur = Make<SetCameraBlur>(c => c.m_blur = blur);
        Send(unblur, "OnClick");
        Assert.False(blur.enabled);
        SetBoxBlur box = Make<SetBoxBlur>(c => c.m_box = blur);
        box.SetBoxTrue();
        Assert.True(blur.enabled);
        box.SetBoxFalse();
        Assert.False(blur.enabled);
        shot.close();
        Assert.False(shot.m_obj.activeSelf);

        shotCamera ugui = Make<shotCamera>(s =>
        {
            s.m_obj = Obj("photo");
            s.m_sprite = Obj("sprite").AddComponent<Image>();
            s.m_PhotoCameraText = Obj("date").AddComponent<Text>();
            s.camera = BlurCamera();
        });
        Engine.Step();
        ugui.shot("ugui");
        // The UGUI shot is given three frames. By then the file is saved and its upload, named
        // from the device identifier and the counter, can be fetched.
        Engine.Step(3);
        Assert.True(File.Exists(ShotPath("ugui")));
        Assert.Equal(Screen.height, ugui.m_sprite.sprite.texture.height);
        Assert.True(Uploaded(SystemInfo.deviceUniqueIdentifier + "_" + ScreenshotManager.ScreenShotNumber));
        ugui.close();
        Assert.False(ugui.m_obj.activeSelf);

        SavePicture save = Make<SavePicture>();
        // The private url field is set by reflection to Config.WEB_URL, which ServerTest points at
        // the local upload script.
        typeof(SavePicture).GetField("url", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(save, Config.WEB_URL); // its own address is port 80 of this machine
        string saved = Application.dataPath + "/wukuaTurret.jpg";
        // The old file is deleted first, so the existence check proves this press wrote it.
        File.Delete(saved);
        Engine.Step();
        Engine.PressButton("SavePic");
        Engine.Step(2);
        Assert.True(File.Exists(saved));
        Assert.True(Uploaded(SystemInfo.deviceUniqueIdentifier + "0"));
    }

    [Fact]
    public void J16_first_share_uploads_then_shares_the_page_later_shares_at_once_and_failures_show()
    {
        Demo demo = Sharing();
        ShotCameraNGUI shot = Camera(demo);
        Engine.Step();
        shot.shot("share");
        Engine.Step(2);
        // StartShare opens the panel and image. The first WeixinShare(0) shows the progress slider
        // while the shot uploads.
        shot.StartShare();
        Assert.True(shot.m_sharepanel.activeSelf && shot.image.activeSelf);
        shot.WeixinShare(0);
        Assert.True(shot.slider.activeSelf);
        string page = Config.IMAGEPATH + SystemInfo.deviceUniqueIdentifier + "_" + ScreenshotManager.ScreenShotNumber + ".html";
        // The share has finished once a log line contains the page address built from the device
        // identifier and the counter. The page served there must embed the image.
        Assert.True(Engine.StepUntil(() => Engine.log.Any(l => l.Contains(page)), 200));
        Assert.False(shot.m_sharepanel.activeSelf);
        Assert.Contains("<img", new WWW(page).text);
        // After the upload, WeixinShare(1) shares at once: exactly one more success line, with the
        // slider hidden.
        int shares = Engine.log.Count(l => l.StartsWith("share successfully"));
        shot.WeixinShare(1);
        Assert.Equal(shares + 1, Engine.log.Count(l => l.StartsWith("share successfully")));
        Assert.False(shot.slider.activeSelf);

        shot.close();
        // After close, WeixinShare(0) uploads again. Aiming WEB_URL at a script the server lacks
        // makes that upload fail, which must show the failure object and message.
        Config.WEB_URL = serverUrl + "/UpLoad/missing.php";
        shot.WeixinShare(0);
        Assert.True(Engine.StepUntil(() => shot.failedObj.activeSelf, 200));
        Assert.Equal("照片上传失败，请检查网络连接，并重新上传", shot.error.text);

        string photo = Path.Combine(dataDir, "photo.jpg");
        File.WriteAllBytes(photo, new byte[] { 1 });
        // An existing image path is shared as given. A missing one falls back to a file whose name
        // ends in 2.png.
        Demo.SetImagePath(photo);
        demo.ShareWeixinQQPNG();
        Assert.Contains(photo, Engine.log.Last());
        Demo.SetImagePath(Path.Combine(dataDir, "none.jpg"));
        demo.ShareWeixinSinaPNG();
        Assert.Contains("2.png", Engine.log.Last());
        // While offline, the share fails, and Demo shows its error text with the code -1 and the
        // reason.
        Engine.offline = true;
        demo.ShareWeixinZonePNG();
        Assert.True(demo.failedObj.activeSelf);
        Assert.Equal("分享失败，-1network unreachable", demo.error.text);
    }
}
