/*
 * Loads one model at a time from an asset bundle fetched with WWW, instantiates it, attaches
 * movement and animation components, and plays an English or Chinese clip packed with it.
 * LoadModel is the entry point: it refuses while a bundle is held or while the cooldown started by
 * SetTime runs, and otherwise starts the LoadResrouceOfModel coroutine. That coroutine sets the
 * flags m_startcourte, m_bbundle and m_binited, which DestroyModel and the getters read. After a
 * successful load, m_bbundle stays true, so further loads are refused until DestroyModel clears
 * it. PlayChineseOrEnglish switches between the two stored clips, while LoadAudios separately
 * fetches three tracks' bundles and only logs when their clips are ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

public class Modelmanage : MonoBehaviour
{

    /// <summary>
    /// Receives UpdateUI(true) when the loaded model is not Chinese and UpdateUI(false) when it is.
    /// </summary>
    public languageAudioPlay m_language;    

    private GameObject m_obj;
    private bool m_binited = false;
    private bool m_bbundle = false;
    public ParticleSystem m_particle;
    public AudioSource m_particlesource;
    
    public AudioSource m_audio;
    
    /// <summary>
    /// Index 0 holds the current model's English clip and index 1 its Chinese clip;
    /// LoadResrouceOfModel fills them and PlayChineseOrEnglish reads them.
    /// </summary>
    private AudioClip[] m_audioclipOfModel;
    
    private AssetBundle bundle;
    /// <summary>
    /// True while LoadResrouceOfModel runs; DestroyModel does nothing while it is set, so a model
    /// still being built is not torn down.
    /// </summary>
    private bool m_startcourte = false;

    private bool m_isDestroying = false;

    /// <summary>
    /// Number of the model being loaded or shown; the code resets it to 1000 on every failed load
    /// and in DestroyModel.
    /// </summary>
    private int currentshowNum = 1000;


    /// <summary>
    /// Picks which movement component is added to the instantiated model: translateObj when true,
    /// translateobject when false.
    /// </summary>
    public bool ViewModel = false;

    //当前时间
    float m_curTime = 0;
    /// <summary>
    /// Cooldown in seconds that GetAvaliable enforces between model loads.
    /// </summary>
    public float m_perTime = 2f;
    

    private static Modelmanage instance = null;
    public static Modelmanage Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Keeps a single instance: any later copy destroys its own GameObject, and Instance keeps
        // pointing at the first.
        if (instance != null && instance != this)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }
    

    void Start () {

        m_audioclipOfModel = new AudioClip[2];
        
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void SetTime()
    {
        m_curTime = Time.time;
    }

    /// <summary>
    /// True only when more than m_perTime seconds have passed since SetTime; with m_perTime 2 and
    /// SetTime at 10.0, a call at 11.5 gives false and one at 12.1 gives true.
    /// </summary>
    public bool GetAvaliable()
    {
        float t = Time.time;
        if( (t-m_curTime)>m_perTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Downloads one track's bundle and checks that both its "_audio_en" and "_audio" clips are
    /// loaded; it only logs readiness and keeps neither clip.
    /// </summary>
    IEnumerator LoadResrouceOfAudio(AudioObject ao)
    {
        string path = ao.localpath;
        Debug.Log(path);

        WWW www = new WWW(path);
        yield return www;
        

        if (www.error != null)
        {
            Debug.Log(www.error);
            yield return null;
        }
        else
        {
            
            AssetBundle bundle = www.assetBundle;
            Object audio = bundle.LoadAssetAsync(ao.name + "_audio_en", typeof(AudioClip)).asset;
            Object audio1 = bundle.LoadAssetAsync(ao.name + "_audio", typeof(AudioClip)).asset;
            AudioClip englishClip = audio as AudioClip;
            AudioClip chineseClip = audio1 as AudioClip;
            if (englishClip != null && chineseClip != null && englishClip.loadState == AudioDataLoadState.Loaded
                && chineseClip.loadState == AudioDataLoadState.Loaded)
            {
                Debug.Log(ao.toaudioNum+" :ReadyToPlay");
                
            }   
            // Unload(false) releases the bundle but leaves already loaded assets in memory;
            // UnloadUnusedAssets then frees those no longer referenced.
            bundle.Unload(false);
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Looks up the three track ids through GameManageLocal and starts one coroutine per track, so
    /// the three downloads run at the same time.
    /// </summary>
    public void LoadAudios(int num1, int num2, int num3)
    {
        AudioObject[] ao = new AudioObject[3];
        TrackState track = GameManageLocal.instance.GetTrackObjectById(num1);
        ao[0].num = num1;
        ao[0].ischinese = true;
        ao[0].toaudioNum = 0;
        ao[0].name = track.name;
        ao[0].localpath = track.loadedPath;

        track = GameManageLocal.instance.GetTrackObjectById(num2);
        ao[1].num = num2;
        ao[1].ischinese = true;
        ao[1].toaudioNum = 1;
        ao[1].name = track.name;
        ao[1].localpath = track.loadedPath;

        track = GameManageLocal.instance.GetTrackObjectById(num3);
        ao[2].num = num3;
        ao[2].ischinese = true;
        ao[2].toaudioNum = 2;
        ao[2].name = track.name;
        ao[2].localpath = track.loadedPath;


        for (int i = 0; i < 3; i++)
        {
            StartCoroutine("LoadResrouceOfAudio", ao[i]);
        }
        

    }

    IEnumerator LoadResrouceOfModel(ShowObject so)
    {
        // When a model already exists, no download happens and only currentshowNum is reset.
        if (!m_binited)
        {
            
            
            m_startcourte = true;
            currentshowNum = so.num;
            // Set before the download starts, so a second LoadModel call during the download is
            // rejected.
            m_bbundle = true;
            float t1 = Time.deltaTime;
            // Starts the cooldown that GetAvaliable checks.
            SetTime();
            string path = so.localPath;
            Debug.Log(path);
            WWW www = new WWW(path);
            yield return www;


            // On a download error, the flags are cleared so a later LoadModel can retry once the
            // cooldown has passed.
            if (www.error != null)
            {
                m_bbundle = false;
                currentshowNum = 1000;
                Debug.Log(www.error);
                m_startcourte = false;
                yield return null;
            }
            else
            {
                
                if(m_particlesource!=null)
                {
                    m_particlesource.Play();
                }
                if(m_particle!=null)
                {
                    m_particle.Play();
                }

                m_bbundle = true;
                bundle = www.assetBundle;
                Object modelAsset = bundle.LoadAsset(so.name);
                if (modelAsset!=null)
                {
                    if(so.isaudio)
                    {
                        // Naming rule: "_audio_en" is English and "_audio" is Chinese. A missing
                        // clip is stored as null, so no clip of the previous model stays.
                        Object audio = bundle.LoadAssetAsync(so.name + "_audio_en", typeof(AudioClip)).asset;
                        if (audio != null)
                            Debug.Log(audio.name+ "audio is English");
                        Object audio2 = bundle.LoadAssetAsync(so.name + "_audio", typeof(AudioClip)).asset;
                        if (audio2 != null)
                            Debug.Log(audio2.name + "audio is Chinese");
                        m_audioclipOfModel[0] = audio as AudioClip;
                        m_audioclipOfModel[1] = audio2 as AudioClip;
                        // Here the English clip is only preset; the clip that actually plays is
                        // chosen after the wait below.
                        if(audio!=null&&audio2!=null)
                        {
                            if(m_audioclipOfModel[0].loadState==AudioDataLoadState.Loaded
                                &&m_audioclipOfModel[1].loadState==AudioDataLoadState.Loaded
                                &&m_audio!=null)
                            {
                                
                                m_audio.clip = m_audioclipOfModel[0];
                                
                            }
                        }
                        else
                        {
                            Debug.Log("************audio is empty");
                        }
                    }
                    // The wait is so.ctime minus the gap between the two Time.deltaTime reads, or
                    // zero when that gap reaches ctime; with ctime 3, t1 0.020 and t2 0.016 the
                    // gap is -0.004, so the wait is 3.004 seconds.
                    float t2 = Time.deltaTime;
                    float tmptime = 0f;
                    if (t2 - t1 < so.ctime)
                    {
                        tmptime = so.ctime - (t2 - t1);
                    }

                    if (modelAsset.GetType() == typeof(GameObject))
                    {
                        // Yields the new instance, so the coroutine resumes on the next frame,
                        // after the object exists.
                        yield return m_obj = (GameObject)Instantiate(modelAsset);
                        m_binited = true;
                        if(!ViewModel)
                        {
                            if (m_obj != null)
                            {
                                m_obj.AddComponent<translateobject>();

                            }
                        }
                        else
                        {
                            if (m_obj != null)
                            {
                                m_obj.AddComponent<translateObj>();
                            }
                        }
                          
                        
                        if (m_obj != null)
                        {
                            m_obj.tag = "animation";
                            // Only direct children are tagged; deeper descendants keep their own
                            // tags.
                            int childCount = m_obj.transform.childCount;
                            for (int i = 0; i < childCount; i++)
                            {
                                m_obj.transform.GetChild(i).tag = "animation";
                            }
                            m_obj.AddComponent<animationAction>();
                        }
                        

                        if (!so.ischinese)
                        {
                            if (m_language != null)
                            {
                                m_language.UpdateUI(true);
                            }
                        }
                        else
                        {
                            if (m_language != null)
                            {
                                m_language.UpdateUI(false);
                            }
                        }
                        // Waits out the computed time, then picks the clip by so.ischinese and
                        // plays it.
                        yield return new WaitForSeconds(tmptime);
                        if(so.isaudio)
                        {
                            if (!so.ischinese)
                            {
                                if (m_audio != null)
                                {
                                    m_audio.clip = m_audioclipOfModel[0];
                                }
                            }
                            else
                            {
                                if (m_audio != null)
                                {
                                    m_audio.clip = m_audioclipOfModel[1];
                                }
                            }
                            if(m_audio!=null)
                            {
                                m_audio.Play();
                            }
                        }
                        if (bundle != null)
                        {
                            // Unload(false) keeps the instantiated model and its clips alive;
                            // m_bbundle stays true, so LoadModel stays blocked until DestroyModel.
                            bundle.Unload(false);
                        }
                        
                    }
                    else
                    {
                        
                        // An asset that is not a GameObject counts as a failure: the bundle and
                        // everything loaded from it are unloaded and the flags are cleared.
                        currentshowNum = 1000;
                        m_bbundle = false;
                        bundle.Unload(true);
                    }
                }
                else
                {
                   
                    currentshowNum = 1000;
                    m_bbundle = false;
                    bundle.Unload(true);
                }

            }
        }
        else
        {
            
            currentshowNum = 1000;
        }
        m_startcourte = false;

    }

    /// <summary>
    /// True plays the English clip and false plays the Chinese one; when the chosen clip is null,
    /// the current clip is kept but still played.
    /// </summary>
    public void PlayChineseOrEnglish(bool benglish)
    {
        if(benglish)
        {
            if(m_audio!=null&&m_audioclipOfModel[0]!=null)
            {
                Debug.Log(m_audioclipOfModel[0].name);
                m_audio.clip = m_audioclipOfModel[0];
            }
        }
        else
        {
            if (m_audio != null && m_audioclipOfModel[1]!=null)
            {
                Debug.Log(m_audioclipOfModel[1].name);
                m_audio.clip = m_audioclipOfModel[1];
            }
        }

        if(m_audio!=null)
        {
            m_audio.Play();
        }
    }

    public int GetCurrentShowNum()
    {
        return currentshowNum;
    }

    /// <summary>
    /// currentshowNum is set here at once, so callers see the requested number even before the
    /// coroutine runs.
    /// </summary>
    public void LoadModel(ShowObject so)
    {
        if(m_bbundle)
        {
            return;
        }

        if (!GetAvaliable())
        {
            return;
        }

        currentshowNum = so.num;
        StartCoroutine(LoadResrouceOfModel(so));

    }

    public bool GetInitedBunddle()
    {
        return m_bbundle;
    }

    public bool GetInitedModel()
    {
        return m_binited;
    }

    /// <summary>
    /// Moves the model away first, because Destroy takes effect only at the end of the frame; then
    /// unloads the bundle with its assets and clears all flags.
    /// </summary>
    public void DestroyModel()
    {
        if(!m_isDestroying&&!m_startcourte)
        {
            if (m_obj != null)
            {
                m_obj.transform.position = new Vector3(1000, 1000, 1000);
            }

            m_isDestroying = true;
            currentshowNum = 1000;
            if(m_bbundle&&bundle!=null)
            {
                bundle.Unload(true);
            }
            if(m_obj!=null)
            {
                UnityEngine.Object.Destroy(m_obj);
                m_obj = null;
            }
            

            if(m_particlesource!=null)
            {
                m_particlesource.Stop();
            }
            if(m_particle!=null)
            {
                m_particle.Stop();
            }

            // Runs after the model and bundle are released, so their assets are no longer
            // referenced and can be freed.
            Resources.UnloadUnusedAssets();
            m_binited = false;
            m_bbundle = false;
            m_isDestroying = false;
        }

    }
    
}
