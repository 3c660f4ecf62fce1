/*
 * Drives the model manager and the model viewer scene frame by frame to check how asset bundles
 * load, how requests are throttled, how models are destroyed and how failures are handled. It also
 * checks paging within a category and its indicator sprites, the UGUI row indicator, and the
 * narration language buttons. Each test builds components with Make, advances time with
 * Engine.Step or StepUntil, and reads the results back through public fields, the settings
 * singleton and PlayerPrefs. Settings are stored before a scene is built, because its labels and
 * narration follow them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModelTests : EngineTest
{
    /// <summary>
    /// Builds a card with narration on and ctime 0.5. Without a path, it points at a bundle named
    /// after the card in the streaming assets folder, with the prefix Config adds. Only the tests
    /// of missing or foreign bundles pass their own file URL.
    /// </summary>
    static ShowObject Card(int num, string name, bool chinese, string path = null)
    {
        return new ShowObject
        {
            num = num, name = name, ischinese = chinese, isaudio = true, ctime = 0.5f,
            localPath = path ?? Config.AddFilePrefix(Application.streamingAssetsPath + "/" + name + ".assetbundle")
        };
    }

    [Fact]
    public void J6_model_loads_with_narration_and_is_throttled_destroyed_and_reset_on_failure()
    {
        AudioSource audio = null;
        // The audio source is created inside the setup, so it is assigned before the manager
        // activates. It is also kept in a local so the narration clip can be read later.
        Modelmanage models = Make<Modelmanage>(m => audio = m.m_audio = m.gameObject.AddComponent<AudioSource>());
        Engine.Step();
        // This request falls inside the start-up window, so the manager reports 1000, the number
        // the test reads as nothing shown.
        models.LoadModel(Card(3, "FruitD55", false));
        Assert.Equal(1000, models.GetCurrentShowNum()); // within the first two seconds
        // Stepping past 2.1 seconds leaves that window behind, so the identical request below is
        // accepted and reports card 3.
        Engine.StepUntil(() => Time.time > 2.1f);

        models.LoadModel(Card(3, "FruitD55", false));
        Assert.Equal(3, models.GetCurrentShowNum());
        models.LoadModel(Card(4, "FruitE55", false)); // busy: rejected
        // The narration starts only after the bundle and model have loaded, which can take many
        // frames. The 100-frame cap keeps a stalled load from hanging the test.
        Assert.True(Engine.StepUntil(() => audio.isPlaying, 100));
        // The accepted model is found by its tag and must carry translateobject and
        // animationAction.
        GameObject model = GameObject.FindWithTag("animation");
        Assert.Equal("FruitD55(Clone)", model.name);
        Assert.NotNull(model.GetComponent<translateobject>());
        Assert.NotNull(model.GetComponent<animationAction>());
        // With ischinese false, the first clip is the one ending in _en.
        // PlayChineseOrEnglish(false) then switches to the clip without the suffix and plays it.
        Assert.Equal("FruitD55_audio_en", audio.clip.name);
        Assert.True(models.GetInitedModel());
        models.PlayChineseOrEnglish(false);
        Assert.Equal("FruitD55_audio", audio.clip.name);
        Assert.True(audio.isPlaying);

        models.DestroyModel();
        // Unity removes destroyed objects only at the end of the frame, so the checks come after
        // one step.
        Engine.Step();
        Assert.Equal(1000, models.GetCurrentShowNum());
        Assert.Null(GameObject.FindWithTag("animation"));
        Assert.False(models.GetInitedBunddle());

        // A missing bundle resets to nothing shown and frees the manager.
        Engine.Step(110);
        // Each failure case first steps 110 frames, so the request is not turned away as too soon
        // after the previous one. This URL names a file that was never written.
        models.LoadModel(Card(5, "FruitF55", true, "file://" + dataDir + "/missing.assetbundle"));
        Engine.Step(5);
        Assert.Equal(1000, models.GetCurrentShowNum());
        Assert.False(models.GetInitedBunddle());

        // A bundle without the asset shows nothing.
        File.WriteAllText(Path.Combine(dataDir, "other.assetbundle"), "Other55\n");
        Engine.Step(110);
        // The file holds only the line Other55, so asking it for FruitG55 finds no asset.
        models.LoadModel(Card(6, "FruitG55", true, "file://" + dataDir + "/other.assetbundle"));
        Engine.Step(5);
        Assert.Equal(1000, models.GetCurrentShowNum());
        Assert.Null(GameObject.FindWithTag("animation"));
        Assert.False(models.GetInitedBunddle());

        // A model without narration plays none, not the previous model's.
        Engine.Step(110);
        // Other55 is the name the file holds, so this model loads, but the card has no narration.
        // The 30 extra frames give any clip time to start before silence is checked.
        models.LoadModel(Card(7, "Other55", true, "file://" + dataDir + "/other.assetbundle"));
        Assert.True(Engine.StepUntil(() => models.GetInitedModel(), 100));
        Engine.Step(30);
        models.PlayChineseOrEnglish(true);
        Assert.False(audio.isPlaying);
    }

    [Fact]
    public void J7_model_viewer_pages_within_a_category_with_wrap_and_labels_by_text_setting()
    {
        // These values are stored before the scene is built. TextState 2 makes the label show the
        // short name FruitA, and LanguageState 0 picks the _en narration.
        PlayerPrefs.SetInt("TextState", 2);
        PlayerPrefs.SetInt("LanguageState", 0);
        ModelViewerScene scene = ModelViewerScene.Build();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("FruitA", scene.label.text);
        Assert.Equal("FruitA55_audio_en", scene.narration.clip.name);
        // On the first entry the left arrow is disabled and indicator 0 is fully opaque.
        Assert.True(scene.traggle.left.enabled == false && scene.traggle.m_unlockedSprite[0].alpha == 1f);

        // Going back from the first model wraps to the last of the category, FruitT55. This
        // disables the right arrow, brings indicator 19 to full alpha and drops indicator 0 to
        // half.
        scene.manage.previous();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("FruitT55", scene.Model());
        Assert.Equal("水果T：占位卡片的介绍。", scene.description.text);
        Assert.False(scene.traggle.right.enabled);
        Assert.True(scene.traggle.show_down.activeSelf);
        Assert.Equal(1f, scene.traggle.m_unlockedSprite[19].alpha);
        Assert.Equal(0.5f, scene.traggle.m_unlockedSprite[0].alpha);

        scene.manage.next();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("FruitA55", scene.Model());

        // Text state 0, set through the singleton, leaves the label empty for the models shown
        // afterwards.
        settings.instance.SetSettingTextState(0);
        // Switching category starts at that category's first model, VehicleA55.
        scene.manage.SetViewType(TrackObjectType.Vehecle);
        Assert.True(scene.WaitForNarration());
        Assert.Equal("VehicleA55", scene.Model());
        Assert.Equal(string.Empty, scene.label.text);
        scene.manage.next();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("VehicleB55", scene.Model());
        // Once the viewer has moved past the first entry, the left arrow sprite is back at full
        // alpha one frame later.
        Engine.Step();
        Assert.Equal(1f, scene.traggle.leftObj.GetComponent<UISprite>().alpha);
    }

    [Fact]
    public void J7_ugui_indicator_highlights_the_current_entry_in_each_row()
    {
        Color normal = new Color(1, 1, 1), high = new Color(1, 0, 0);
        // The indicator gets six row images and ten unlocked images, each with its own object, all
        // set before activation.
        ModelViewUItraggle t = Make<ModelViewUItraggle>(u =>
        {
            u.m_Normal = normal;
            u.m_high = high;
            u.m_lock = Obj("lock");
            u.m_image = new Image[6];
            u.m_unlockedimage = new Image[10];
            u.m_unlockedObj = new GameObject[10];
            for (int i = 0; i < 6; i++) u.m_image[i] = Obj("img" + i).AddComponent<Image>();
            for (int i = 0; i < 10; i++) u.m_unlockedimage[i] = (u.m_unlockedObj[i] = Obj("un" + i)).AddComponent<Image>();
        });
        // Reset(7, false) highlights image 2 and SetUItraggle(8, false) moves the highlight to
        // image 3, so consecutive numbers step one image along. With the third argument true, 9
        // lands on image 5.
        t.Reset(7, false);
        Assert.Equal(high, t.m_image[2].color);
        t.SetUItraggle(8, false);
        Assert.Equal(normal, t.m_image[2].color);
        Assert.Equal(high, t.m_image[3].color);
        t.SetUItraggle(9, false, true);
        Assert.Equal(high, t.m_image[5].color);

        // With the unlocked flag, 20 hides the lock and fills image 0 halfway from origin 1. Then
        // 33 empties image 0 and highlights image 3 with origin 0, and 12 gives image 2 origin 0.
        t.Reset(20, true);
        Assert.False(t.m_lock.activeSelf);
        Assert.Equal(1, t.m_unlockedimage[0].fillOrigin);
        Assert.Equal(0.5f, t.m_unlockedimage[0].fillAmount);
        t.SetUItraggle(33, true);
        Assert.Equal(0f, t.m_unlockedimage[0].fillAmount);
        Assert.Equal(high, t.m_unlockedimage[3].color);
        Assert.Equal(0, t.m_unlockedimage[3].fillOrigin); // second half of the category
        t.Reset(12, true);
        Assert.Equal(0, t.m_unlockedimage[2].fillOrigin);
    }

    [Fact]
    public void J13_narration_buttons_replay_or_switch_language_and_follow_it_in_sprites()
    {
        // With no settings stored, the scene starts on Chinese narration, and its buttons show
        // replay_cn and other_en.
        ModelViewerScene scene = ModelViewerScene.Build();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("FruitA55_audio", scene.narration.clip.name);
        Assert.Equal("replay_cn", scene.language.m_replayimage.sprite.name);
        Assert.Equal("other_en", scene.language.m_otherimage.sprite.name);
        // PlayAudio(false) plays the other language's clip and PlayAudio(true) plays the current
        // setting's language again.
        scene.language.PlayAudio(false);
        Assert.Equal("FruitA55_audio_en", scene.narration.clip.name);
        Assert.True(scene.narration.isPlaying);
        scene.language.PlayAudio(true);
        Assert.Equal("FruitA55_audio", scene.narration.clip.name);

        // Once the setting is English, the next model's narration and both button sprites swap to
        // the opposite language.
        settings.instance.SetSettingLanguageState(0); // English narration
        scene.manage.next();
        Assert.True(scene.WaitForNarration());
        Assert.Equal("FruitB55_audio_en", scene.narration.clip.name);
        Assert.Equal("replay_en", scene.language.m_replayimage.sprite.name);
        Assert.Equal("other_cn", scene.language.m_otherimage.sprite.name);
        scene.language.PlayAudio(false);
        Assert.Equal("FruitB55_audio", scene.narration.clip.name);
        scene.language.PlayAudio(true);
        Assert.Equal("FruitB55_audio_en", scene.narration.clip.name);
    }
}
