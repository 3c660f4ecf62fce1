/*
 * Covers the settings panel and its stored preferences, the audio switches that follow them, the
 * about and photo frame pagers, small show, hide and timer components, and NGUI's inventory
 * example scripts. Settings go to PlayerPrefs under TextState, LanguageState, AduioBg, AduioAll
 * and Audio. The audio components apply them on later frames, so each change is followed by a step
 * before it is checked. Persistence is checked by resetting the engine, restoring the data folder
 * and reading through a new settings component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : EngineTest
{
    [Fact]
    public void J14_settings_store_text_language_and_sound_and_the_audio_parts_follow_them()
    {
        // Every toggle object starts active, so whichever ones show afterwards were chosen by the
        // panel's start-up.
        SettingUI ui = Make<SettingUI>(s =>
        {
            s.showtextTrue = Obj(); s.showtextFalse = Obj(); s.setchineseTrue = Obj(); s.setenglishTrue = Obj();
            s.audiobgTrue = Obj(); s.audiobgFalse = Obj(); s.audioallTrue = Obj(); s.audioallFalse = Obj();
            s.unLockPlane = Obj("unlock");
        });
        AudioSource bg = Obj("bg").AddComponent<AudioSource>();
        Make<BgAudioManage>(b => b.m_bgAudio = bg);
        Engine.Step();
        Assert.False(ui.unLockPlane.activeSelf); // locked until a sign-in
        // With nothing stored, Chinese is selected.
        Assert.True(ui.setchineseTrue.activeSelf && !ui.setenglishTrue.activeSelf);
        // SetEnglish stores LanguageState 0 and TextState 2, then showText turns text off, giving
        // 0. After SetChinese, the same toggle stores 1. So text on is 2 under English and 1 under
        // Chinese, and 0 means hidden.
        ui.SetEnglish();
        Assert.Equal(2, PlayerPrefs.GetInt("TextState"));
        Assert.Equal(0, PlayerPrefs.GetInt("LanguageState"));
        ui.showText();
        Assert.Equal(0, PlayerPrefs.GetInt("TextState"));
        ui.SetChinese();
        Assert.Equal(0, PlayerPrefs.GetInt("TextState"));
        ui.showText();
        Assert.Equal(1, PlayerPrefs.GetInt("TextState"));
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageState"));
        // Each switch stores 0 for its flag and swaps its two objects. The background source is
        // disabled a frame later.
        ui.SetBgAudio();
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("AduioBg"));
        Assert.True(ui.audiobgFalse.activeSelf && !ui.audiobgTrue.activeSelf);
        Assert.False(bg.enabled);
        // Turning background audio back on does not enable the source while all audio is off.
        // AllAudio disables its sources too, and only switching all audio on re-enables the
        // background.
        ui.SetBgAudio();
        ui.SetAllAudio();
        Engine.Step();
        Assert.Equal(0, PlayerPrefs.GetInt("AduioAll"));
        Assert.True(ui.audioallFalse.activeSelf);
        Assert.False(bg.enabled);
        AllAudio all = Make<AllAudio>(a => a.m_audio = new[] { Obj().AddComponent<AudioSource>() });
        Engine.Step();
        Assert.False(all.m_audio[0].enabled);
        ui.SetAllAudio();
        Engine.Step();
        Assert.True(bg.enabled);

        // A new launch reads what was stored.
        settings s1 = Make<settings>();
        Engine.Step();
        // A settings component built after the panel reads back TextState 1.
        Assert.Equal(1, s1.GetSettingTextState());
        s1.SetSettingTextState(2);
        s1.SetSettingLanguageState(0);
        // Engine.Reset is followed by restoring persistentDataPath, as EngineTest's constructor
        // does, so the new component reads the folder s1 wrote to.
        Engine.Reset();
        Application.persistentDataPath = dataDir;
        settings s2 = Make<settings>();
        Engine.Step();
        Assert.Equal(2, s2.GetSettingTextState());
        Assert.Equal(0, s2.GetSettingLanguageState());

        // The two sprite names differ only in the final 32 or 33, for Audio 0 and 1. Each click
        // flips the stored flag.
        AudioManage audio = Make<AudioManage>(a => a.m_UISprite = Obj().AddComponent<UISprite>());
        Engine.Step();
        Assert.Equal("BB-new－15-12-30 UI-C-32", audio.m_UISprite.spriteName);
        Send(audio, "OnClick");
        Engine.Step();
        Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
        Assert.Equal("BB-new－15-12-30 UI-C-33", audio.m_UISprite.spriteName);
        Send(audio, "OnClick");
        Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
    }

    [Fact]
    public void J23_about_pages_wrap_swipes_page_and_the_link_opens()
    {
        // Three pages with one indicator each. Going back from page 0 wraps to page 2 and gives
        // its image the colour Color(255, 0, 0).
        aboutManage about = Make<aboutManage>(a =>
        {
            a.m_image = Enumerable.Range(0, 3).Select(i => Obj().AddComponent<Image>()).ToArray();
            a.m_obj = Enumerable.Range(0, 3).Select(i => Obj("page" + i)).ToArray();
        });
        Engine.Step();
        about.previous();
        Assert.True(about.m_obj[2].activeSelf && !about.m_obj[0].activeSelf);
        Assert.Equal(new Color(255, 0, 0), about.m_image[2].color);
        about.next();
        Assert.True(about.m_obj[0].activeSelf && !about.m_obj[2].activeSelf);

        aboutManageNGUI pages = Make<aboutManageNGUI>(a =>
        {
            a.m_sprite = Enumerable.Range(0, 3).Select(i => Obj().AddComponent<UISprite>()).ToArray();
            a.m_obj = Enumerable.Range(0, 3).Select(i => Obj("page" + i)).ToArray();
        });
        Browse swipe = Make<Browse>();
        Engine.Step();
        // The NGUI pager's start-up makes it the static instance.
        Assert.Same(pages, aboutManageNGUI.instance);
        // Browse compares the mouse x at press and release. From 300 to 250, a 50 pixel move, it
        // turns to page 1. From 250 to 255, 5 pixels, it does nothing. From 255 to 300 it goes
        // back to page 0.
        Engine.mousePosition = new Vector3(300, 0, 0);
        Send(swipe, "OnPress", true);
        Engine.mousePosition = new Vector3(250, 0, 0);
        Send(swipe, "OnPress", false);
        Assert.True(pages.m_obj[1].activeSelf);
        Assert.Equal(1f, pages.m_sprite[1].alpha);
        Send(swipe, "OnPress", true);
        Engine.mousePosition = new Vector3(255, 0, 0);
        Send(swipe, "OnPress", false);
        Assert.True(pages.m_obj[1].activeSelf);
        Send(swipe, "OnPress", true);
        Engine.mousePosition = new Vector3(300, 0, 0);
        Send(swipe, "OnPress", false);
        Assert.True(pages.m_obj[0].activeSelf && !pages.m_obj[1].activeSelf);
        // Going back from page 0 wraps to page 2.
        pages.previous();
        Assert.True(pages.m_obj[2].activeSelf);

        // The click opens the configured address, which Engine records in openedUrls.
        Send(Make<About>(a => a.url = "http://example.org/about"), "OnClick");
        Assert.Equal(new[] { "http://example.org/about" }, Engine.openedUrls);
    }

    [Fact]
    public void J25_photo_frame_pages_wrap_and_the_chosen_frame_shows_on_the_photo()
    {
        // The photo's own sprite, named own, is what GetBackSprite restores.
        ShowPhotoframe show = Make<ShowPhotoframe>(s => s.gameObject.AddComponent<Image>().sprite = new Sprite { name = "own" });
        Photoframe frames = Make<Photoframe>(f =>
        {
            f.m_sprites = new[] { new Sprite { name = "f0" }, new Sprite { name = "f1" } };
            f.m_objpage = Enumerable.Range(0, 3).Select(i => Obj("page" + i)).ToArray();
            f.m_PhotoFrameObj = Obj("frames");
            f.m_showphoto = show;
        });
        Engine.Step();
        // Start-up shows only the first of the three frame pages and hides the picker. Paging
        // wraps in both directions.
        Assert.Equal(new[] { true, false, false }, frames.m_objpage.Select(p => p.activeSelf));
        Assert.False(frames.m_PhotoFrameObj.activeSelf);
        frames.previouspage();
        Engine.Step();
        Assert.Equal(new[] { false, false, true }, frames.m_objpage.Select(p => p.activeSelf));
        frames.nextpage();
        Engine.Step();
        Assert.Equal(new[] { true, false, false }, frames.m_objpage.Select(p => p.activeSelf));
        frames.m_PhotoFrameObj.SetActive(true);
        // Choosing frame 1 hides the picker and puts sprite f1 on the photo.
        frames.SelectPhotoFrame(1);
        Assert.False(frames.m_PhotoFrameObj.activeSelf);
        Assert.Equal("f1", show.GetComponent<Image>().sprite.name);
        show.GetBackSprite();
        Assert.Equal("own", show.GetComponent<Image>().sprite.name);

        // no_photoUi holds a null entry. The two calls must still switch the album and the first
        // no-photo object in both directions.
        PhotoUI album = Make<PhotoUI>(p => { p.no_photoUi = new[] { Obj(), null }; p.photoUi = new[] { Obj("album", false) }; });
        album.ApperPhotoUI();
        Assert.True(album.photoUi[0].activeSelf && !album.no_photoUi[0].activeSelf);
        album.HitPhotoUI();
        Assert.True(!album.photoUi[0].activeSelf && album.no_photoUi[0].activeSelf);
    }

    [Fact]
    public void J26_small_switches_show_hide_swap_roll_and_destroy()
    {
        GameObject target = Obj("target");
        // A click on SetActiveObj hides the target. SetobjectActive shows it by default, hides it
        // with false, and SetPanelActive sets it from m_b.
        Send(Make<SetActiveObj>(s => s.obj = target), "OnClick");
        Assert.False(target.activeSelf);
        SetobjectActive set = Make<SetobjectActive>(s => s.m_obj = target);
        set.SetThisActive();
        Assert.True(target.activeSelf);
        set.SetThisActive(false);
        Assert.False(target.activeSelf);
        set.m_b = true;
        set.SetPanelActive();
        Assert.True(target.activeSelf);

        // Hovering swaps the two textures, and leaving swaps them back.
        TextureButton hover = Make<TextureButton>(t => { t.tex1 = Obj("normal"); t.tex2 = Obj("hover", false); });
        Send(hover, "OnHover", true);
        Assert.True(hover.tex2.activeSelf && !hover.tex1.activeSelf);
        Send(hover, "OnHover", false);
        Assert.True(hover.tex1.activeSelf && !hover.tex2.activeSelf);

        GameObject panel = Obj("panel");
        panel.AddComponent<UIPanel>();
        // The roll background hides at the panel's starting offset and shows once the clip
        // offset's y is -11.
        SetRollbg roll = Make<SetRollbg>(r => { r.rollbg = Obj("rollbg"); r.m_panel = panel; });
        Engine.Step();
        Assert.False(roll.rollbg.activeSelf);
        panel.GetComponent<UIPanel>().clipOffset = new Vector2(0, -11);
        Engine.Step();
        Assert.True(roll.rollbg.activeSelf);

        // With time 1 the object still exists after 45 frames and is gone by 55, which at 0.02
        // seconds per frame is 0.9 and 1.1 seconds.
        DestoryObject timed = Make<DestoryObject>(d => d.time = 1);
        Engine.Step(45);
        Assert.False(timed == null);
        Engine.Step(10);
        Assert.True(timed == null);

        // These components are only built, clicked or called once. The checks are that the
        // expected lines reach the log and no exception line does.
        Send(Make<ClosePrompt>(), "OnClick");
        Send(Make<AccountLogin>(), "OnClick");
        Make<TestPointEnter>().ShowPointEnter("entered");
        Make<My>();
        Make<ManageUploadPlane>();
        Make<PHPuploadinformation>();
        Engine.Step(2);
        Assert.Contains("entered", Engine.log);
        Assert.Contains("close!!!!!!!!!!!!!!!!!!!!!!!!!!!", Engine.log);
        Assert.DoesNotContain(Engine.log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void J27_inventory_examples_equip_attach_and_swap_items()
    {
        // The helmet is a Shoulders item with levels 3 to 5, so a random equip must give it a
        // level in that range.
        InvBaseItem helmet = new InvBaseItem { id = 1, slot = InvBaseItem.Slot.Shoulders, minItemLevel = 3, maxItemLevel = 5 };
        InvBaseItem sword = new InvBaseItem { id = 2, slot = InvBaseItem.Slot.Weapon };
        InvDatabase db = Make<InvDatabase>(d => d.items.Add(helmet));
        InvEquipment player = Obj("player").AddComponent<InvEquipment>();
        EquipRandomItem buy = Make<EquipRandomItem>();
        Send(buy, "OnClick"); // no equipment: nothing
        buy.equipment = player;
        Send(buy, "OnClick");
        Assert.Same(helmet, player.GetItem(InvBaseItem.Slot.Shoulders).baseItem);
        Assert.InRange(player.GetItem(InvBaseItem.Slot.Shoulders).itemLevel, 3, 5);
        // With the database empty, the click leaves the cleared slot empty.
        db.items.Clear();
        player.Replace(InvBaseItem.Slot.Shoulders, null);
        Send(buy, "OnClick");
        Assert.Null(player.GetItem(InvBaseItem.Slot.Shoulders));

        db.items.Add(sword);
        // Item 42 is not in the database, so a warning is logged. The component has removed itself
        // after one frame.
        EquipItems equip = Make<EquipItems>(e => e.itemIDs = new[] { 2, 42 });
        Engine.Step();
        Assert.Same(sword, equip.gameObject.GetComponent<InvEquipment>().GetItem(InvBaseItem.Slot.Weapon).baseItem);
        Assert.Contains("Warning: Can't resolve the item ID of 42", Engine.log);
        Assert.Null(equip.gameObject.GetComponent<EquipItems>());

        InvAttachmentPoint bone = Make<InvAttachmentPoint>();
        bone.transform.position = new Vector3(1, 2, 3);
        GameObject model = Engine.MakePrefab(new GameObject("sword model"));
        // Attach puts a clone under the bone at its position. Attaching the same prefab again
        // returns that clone, and attaching null destroys it, gone after a frame.
        GameObject attached = bone.Attach(model);
        Assert.Equal("sword model(Clone)", attached.name);
        Assert.Same(bone.transform, attached.transform.parent);
        Assert.Equal(new Vector3(1, 2, 3), attached.transform.position);
        Assert.Same(attached, bone.Attach(model));
        GameObject removed = bone.Attach(null);
        Engine.Step();
        Assert.True(removed == null);
        Assert.Equal(0, bone.transform.childCount);

        InvGameItem held = new InvGameItem(1, helmet);
        InvGameItem worn = new InvGameItem(3, new InvBaseItem { slot = InvBaseItem.Slot.Body });
        player.Equip(worn);
        UIEquipmentSlot slot = Make<UIEquipmentSlot>(s => { s.equipment = player; s.slot = InvBaseItem.Slot.Body; });
        // Clicking the Body slot while held is in the hand swaps the two items. Then a click on
        // storage cell 4 stores worn there and empties the hand.
        UIItemSlot.heldItem = held;
        Send(slot, "OnClick");
        Assert.Same(worn, UIItemSlot.heldItem);
        Assert.Same(held, player.GetItem(InvBaseItem.Slot.Body));
        UIItemStorage bag = Obj("bag").AddComponent<UIItemStorage>();
        UIStorageSlot cell = Make<UIStorageSlot>(s => { s.storage = bag; s.slot = 4; });
        Send(cell, "OnClick");
        Assert.Same(worn, bag.GetItem(4));
        Assert.Null(UIItemSlot.heldItem);
    }
}
