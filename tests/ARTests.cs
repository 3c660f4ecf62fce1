/*
 * Tests of the AR scene's scripts, driven through the engine one frame at a time. Scene builds the
 * managers and a GameManageLocal wired to a camera, label and hint, then lets them run for just
 * over 2.1 seconds of engine time. Track feeds a tracker report into one numbered slot of
 * GameManageLocal, and Model reads back the name of the object tagged "animation". The tests then
 * check models, labels, category icons, drags, taps and the camera switch.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class ARTests : EngineTest
{
    /// <summary>
    /// Camera position that GameManageLocal moves the AR camera to; J9 starts elsewhere and waits
    /// for it, and the other scenes start here.
    /// </summary>
    static readonly Vector3 rest = new Vector3(0, 0, -370f);

    /// <summary>What the AR scene holds: GameManageLocal with its AR camera, label and hint, the model manager, catalogue and settings.</summary>
    static GameManageLocal Scene(Vector3 cameraPosition)
    {
        Make<DownloadManager>();
        Make<settings>();
        Make<Modelmanage>(m => m.m_audio = m.gameObject.AddComponent<AudioSource>());
        GameObject camera = Obj("Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = cameraPosition;
        GameManageLocal game = Make<GameManageLocal>(g =>
        {
            g.m_MainCameraOfAR = camera.transform;
            g.m_text = Obj("label").AddComponent<UILabel>();
            g.textObj = Obj("hint", false);
        });
        // Lets the scripts' timed start-up run before any test acts on the scene.
        Engine.StepUntil(() => Time.time > 2.1f);
        return game;
    }

    /// <summary>What Vuforia's tracker reports for an image target.</summary>
    static void Track(GameManageLocal game, int num, string target, TrackObjectType type, bool found)
    {
        // The name, type and animation flag go into the slot before the found state, so the found
        // or lost event sees the target it belongs to.
        game.SetObjectName(num, target);
        game.SetObjectType(num, type);
        game.SetObjectAnimation(num, true);
        game.SetStateOfEvent(num, found);
    }

    static string Model()
    {
        // With no tagged object this gives null, so StepUntil can poll Model until a model appears
        // or has a given name.
        GameObject model = GameObject.FindWithTag("animation");
        return model == null ? null : model.name;
    }

    [Fact]
    public void J9_tracked_targets_show_their_models_and_light_icons_kept_across_launches()
    {
        GameManageLocal game = Scene(new Vector3(50, 20, 0));
        // The hint shows while no target is tracked.
        Assert.True(game.textObj.activeSelf);
        Assert.False(game.IsFindAnyTrrian());
        // Up to 2000 frames for the camera to travel from (50, 20, 0) to rest.
        Engine.StepUntil(() => game.m_MainCameraOfAR.position == rest, 2000);
        Assert.Equal(rest, game.m_MainCameraOfAR.position);

        Track(game, 3, "FruitC-card", TrackObjectType.Fruit, true);
        // A found FruitC-card spawns the FruitC55 model, labelled with its Chinese catalogue name.
        Assert.True(Engine.StepUntil(() => Model() == "FruitC55(Clone)", 200));
        Assert.Equal("水果C", game.m_text.text);
        Assert.True(game.IsFindAnyTrrian());
        Assert.Equal("FruitC55", game.GetNameOfTrackObject(3));
        Assert.Equal(1, game.GetIconLightingArry(0));

        Track(game, 3, "FruitC-card", TrackObjectType.Fruit, false);
        // After text state 2, the next label is the English name, here "AnimalB".
        settings.instance.SetSettingTextState(2);
        Track(game, 7, "AnimalB-card", TrackObjectType.Animal, true);
        Assert.True(Engine.StepUntil(() => Model() == "AnimalB55(Clone)", 200));
        Assert.Equal("AnimalB", game.m_text.text);
        Assert.Equal(2, game.GetIconLightingArry(1));
        Assert.Equal("Animal1", game.GetTypeString(TrackObjectType.Animal));
        Assert.Equal("Vegtable", game.GetTypeString(TrackObjectType.Vegtables));
        game.SetIconLighted(TrackObjectType.Vehecle);
        Assert.True(game.GetIconLighting(TrackObjectType.Vehecle));
        // Fruit stays unlit even though its card was tracked, so these per-type flags are set
        // through SetIconLighted and not by tracking alone.
        Assert.False(game.GetIconLighting(TrackObjectType.Fruit));

        // Narration of three reported targets is preloaded from their catalogue bundles.
        Modelmanage.Instance.LoadAudios(3, 7, 3);
        Engine.Step(2);
        // One ReadyToPlay line for each of the three slots passed.
        Assert.Equal(3, Engine.log.Count(l => l.EndsWith(":ReadyToPlay")));
        // The fake bundle names the AnimalB55 model and an audio entry; slot 7 is pointed at it
        // through the private track-state array.
        File.WriteAllText(Path.Combine(dataDir, "mute.assetbundle"), "AnimalB55\nAnimalB55_audio\n");
        ((TrackState[])Field(game, "m_TrackState"))[7].loadedPath = "file://" + dataDir + "/mute.assetbundle";
        Modelmanage.Instance.LoadAudios(3, 7, 3);
        Engine.Step(2);
        // The total rises from 3 to 5, so slot 7 readied no narration from this bundle while the
        // two slot-3 requests still did, and nothing threw.
        Assert.Equal(5, Engine.log.Count(l => l.EndsWith(":ReadyToPlay")));
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));

        // A restart keeps the lit icons.
        Engine.Reset();
        // Reset clears the data path, so it is set again to let the new scene read what the first
        // one saved.
        Application.persistentDataPath = dataDir;
        GameManageLocal again = Scene(rest);
        Assert.Equal(1, again.GetIconLightingArry(0));
        Assert.Equal(2, again.GetIconLightingArry(1));
        Assert.Equal(0, again.GetIconLightingArry(2));
        Assert.True(again.GetIconLighting(TrackObjectType.Vehecle));
    }

    [Fact]
    public void J10_category_icons_show_lit_types_in_order_and_highlight_the_current_one()
    {
        // Saved icon value in place before the scene starts; the asserts below fix what the icon
        // scripts make of it.
        PlayerPrefs.SetInt("stricon", 31000);
        Scene(rest);
        Sprite[] sprites = Enumerable.Range(0, 5).Select(i => new Sprite { name = "type" + i }).ToArray();
        IconUpdate icons = Make<IconUpdate>(u =>
        {
            u.m_sprite = sprites;
            u.m_image = Enumerable.Range(0, 5).Select(i => Obj("icon" + i).AddComponent<Image>()).ToArray();
        });
        IconUpdateNGUI ngui = Make<IconUpdateNGUI>(u =>
        {
            u.m_UISprite = Enumerable.Range(0, 5).Select(i => Obj("sprite" + i).AddComponent<UISprite>()).ToArray();
            u.effect = Enumerable.Range(0, 5).Select(i => Obj("effect" + i)).ToArray();
        });
        SetIconAlpha alpha = Make<SetIconAlpha>(u =>
        {
            u.m_sprite = Enumerable.Range(0, 3).Select(i => Obj("choice" + i).AddComponent<UISprite>()).ToArray();
            u.effect = Enumerable.Range(0, 3).Select(i => Obj("glow" + i)).ToArray();
        });
        Engine.Step();
        // Static, so every IconUpdateNGUI reads the same current type name.
        IconUpdateNGUI.typeName = "BB-new－16-2-3 UI-10";
        alpha.SetType(2);
        Engine.Step();

        // Only two images are enabled, type2 before type0, so the lit types are shown in saved
        // order and the unused images are hidden.
        Assert.Equal(new[] { "type2", "type0" }, icons.m_image.Where(i => i.enabled).Select(i => i.sprite.name));
        Assert.False(icons.m_image[2].enabled);
        Assert.Equal("BB-new－16-2-3 UI-10", ngui.m_UISprite[0].spriteName);
        Assert.Equal("BB-new－16-2-3 UI-13", ngui.m_UISprite[1].spriteName);
        Assert.Equal(1f, ngui.m_UISprite[0].alpha);
        // The current type's sprite is fully opaque with its effect on; the other lit one drops to
        // 0.6.
        Assert.Equal(0.6f, ngui.m_UISprite[1].alpha);
        Assert.True(ngui.effect[0].activeSelf);
        Assert.False(ngui.effect[1].activeSelf);
        Assert.False(ngui.m_UISprite[2].enabled);
        // SetType(2) highlights choice 2 at alpha 1 with its glow, and the others fall to 0.5.
        Assert.Equal(new[] { 0.5f, 0.5f, 1f }, alpha.m_sprite.Select(s => s.alpha));
        Assert.True(alpha.effect[2].activeSelf);
        Assert.False(alpha.effect[0].activeSelf);
    }

    [Fact]
    public void J11_drag_moves_the_model_while_allowed_and_a_tap_triggers_its_action()
    {
        GameManageLocal game = Scene(rest);
        Camera camera = GameObject.Find("Camera").GetComponent<Camera>();
        test marker = Make<test>(t =>
        {
            t.m_arcamera = camera;
            t.m_obj = Obj("marker");
        });
        Track(game, 1, "FruitB-card", TrackObjectType.Fruit, true);
        Assert.True(Engine.StepUntil(() => Model() != null, 200));
        GameObject model = GameObject.FindWithTag("animation");
        Assert.True(game.CanTranslateModel());

        Engine.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(30, -10) });
        Engine.Step();
        // A drag moves the model by a tenth of the touch delta: (30, -10) becomes (3, -1, 0).
        Assert.Equal(new Vector3(3, -1, 0), model.transform.position);

        Track(game, 1, "FruitB-card", TrackObjectType.Fruit, false);
        Engine.Step(2);
        Assert.False(game.CanTranslateModel());
        // Once the target is lost, dragging is refused and the model keeps its place.
        Assert.Equal(new Vector3(3, -1, 0), model.transform.position);

        // A touch beginning on the model triggers its action; the marker sits at the hit point.
        Engine.touches.Clear();
        Engine.touches.Add(new Touch { phase = TouchPhase.Began });
        // A screen point 3 right and 1 down from the centre, aimed at the model that now sits at
        // (3, -1).
        Engine.mousePosition = new Vector3(Screen.width / 2f + 3, Screen.height / 2f - 1, 0);
        Engine.Step();
        Assert.Equal(new[] { "action" }, model.GetComponent<Animator>().triggers);
        // The marker is placed at the hit point in the camera's local space, 369.5 ahead of the
        // camera at z -370.
        Assert.Equal(new Vector3(3, -1, 369.5f), marker.m_obj.transform.localPosition);

        // A view-model instance gets translateObj, which follows every drag.
        translateObj viewer = Obj("viewer model").AddComponent<translateObj>();
        Engine.touches[0] = new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(10, 0) };
        Engine.Step();
        // The viewer moves by the same tenth, (10, 0) to (1, 0, 0), even though the tracked model
        // may no longer be dragged.
        Assert.Equal(new Vector3(1, 0, 0), viewer.transform.position);
    }

    [Fact]
    public void J12_switch_camera_toggles_front_and_back()
    {
        CameraDeviceChange change = Make<CameraDeviceChange>();
        change.SetCamera();
        // The first switch from the default camera starts the front one.
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_FRONT, CameraDevice.Instance.Direction);
        Assert.True(CameraDevice.Instance.IsRunning);
        change.SetCamera();
        Assert.Equal(CameraDevice.CameraDirection.CAMERA_BACK, CameraDevice.Instance.Direction);
        Assert.True(CameraDevice.Instance.IsRunning);
    }
}
