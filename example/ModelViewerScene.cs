// What the model-viewer scene holds, built the way Unity would load it: objects are made inside
// an inactive root, their fields set, and the root is then activated so that Awake runs.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build fills every field; the fields are the handles that Program and WaitForNarration read,
/// while the DownloadManager and settings objects are created but not kept.
/// </summary>
public class ModelViewerScene
{
    public GameObject root;
    public ModelViewManage manage;
    public ModelViewNGUItraggle traggle;
    public Modelmanage models;
    public languageAudioPlay language;
    public UILabel label;
    public Text description;
    public AudioSource narration;

    public static GameObject Add(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // Each added object becomes a child of parent, so while the root is inactive, nothing
        // built under it is active in the hierarchy.
        go.transform.parent = parent.transform;
        return go;
    }

    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        return Add(parent, name).AddComponent<T>();
    }

    static T[] Row<T>(GameObject parent, string name, int count) where T : Component
    {
        T[] row = new T[count];
        // The index is appended to the name: a count of 5 with "locked" gives locked0 through
        // locked4.
        for (int i = 0; i < count; i++) row[i] = Add<T>(parent, name + i);
        return row;
    }

    public static ModelViewerScene Build()
    {
        ModelViewerScene s = new ModelViewerScene();
        s.root = new GameObject("ModelView");
        s.root.SetActive(false);
        Add<DownloadManager>(s.root, "DownloadManager");
        Add<settings>(s.root, "settings");

        s.language = Add<languageAudioPlay>(s.root, "language");
        // Each sprite array holds two entries, and the _cn sprite comes first.
        s.language.m_replaysprite = new[] { new Sprite { name = "replay_cn" }, new Sprite { name = "replay_en" } };
        s.language.m_othersprite = new[] { new Sprite { name = "other_cn" }, new Sprite { name = "other_en" } };
        s.language.m_replayimage = Add<Image>(s.root, "replay");
        s.language.m_otherimage = Add<Image>(s.root, "other");

        s.models = Add<Modelmanage>(s.root, "Modelmanage");
        s.models.ViewModel = true;
        s.models.m_language = s.language;
        // The chained assignment makes narration and Modelmanage's m_audio the same AudioSource,
        // so WaitForNarration watches the source that Modelmanage plays through.
        s.narration = s.models.m_audio = s.models.gameObject.AddComponent<AudioSource>();

        s.traggle = Add<ModelViewNGUItraggle>(s.root, "traggle");
        s.traggle.m_sprite = Row<UISprite>(s.traggle.gameObject, "locked", 5);
        // There are 5 locked and 20 unlocked sprites, all children of the traggle object.
        s.traggle.m_unlockedSprite = Row<UISprite>(s.traggle.gameObject, "unlocked", 20);
        s.traggle.show_up = Add(s.root, "show_up");
        s.traggle.show_down = Add(s.root, "show_down");
        s.traggle.m_lock = Add(s.root, "lock");
        s.traggle.m_unlock = Add(s.root, "unlock");
        s.traggle.left = Add<BoxCollider>(s.root, "left");
        s.traggle.right = Add<BoxCollider>(s.root, "right");
        // leftObj and rightObj are the colliders' own objects, and the next two lines give each of
        // them a UISprite as well.
        s.traggle.leftObj = s.traggle.left.gameObject;
        s.traggle.rightObj = s.traggle.right.gameObject;
        s.traggle.leftObj.AddComponent<UISprite>();
        s.traggle.rightObj.AddComponent<UISprite>();

        s.manage = Add<ModelViewManage>(s.root, "ModelViewManage");
        s.manage.m_traggle = s.traggle;
        // label and description are the same components as ModelViewManage's m_text and
        // m_description, so Program prints what ModelViewManage writes into them.
        s.label = s.manage.m_text = Add<UILabel>(s.root, "label");
        s.description = s.manage.m_description = Add<Text>(s.root, "description");
        s.root.SetActive(true);
        return s;
    }

    /// <summary>The model on screen, without Unity's "(Clone)".</summary>
    public string Model()
    {
        // The shown model is found by its "animation" tag rather than through Modelmanage; when no
        // object has that tag, the answer is "none". For example, "Bear(Clone)" becomes "Bear".
        GameObject model = GameObject.FindWithTag("animation");
        return model == null ? "none" : model.name.Replace("(Clone)", string.Empty);
    }

    /// <summary>Steps until the shown model's narration plays; false when it never did.</summary>
    public bool WaitForNarration(int maxFrames = 600)
    {
        // StepUntil tests its condition before it steps, so without this frame the previous model
        // and its still-playing clip could satisfy the test before any frame has run after a
        // button press.
        Engine.Step();
        // The clip must be named after the model plus an underscore: Bear_1 matches the model
        // Bear, but Bear2_1 does not. The default of 600 frames at 0.02 s each is 12 seconds of
        // game time, followed by one last check.
        return Engine.StepUntil(() => Model() != "none" && narration.isPlaying && narration.clip.name.StartsWith(Model() + "_"), maxFrames);
    }
}
