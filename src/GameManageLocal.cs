/*
 * Each frame it picks the lowest-numbered of 100 tracking slots whose state is set. When that
 * choice changes, or the model manager shows a different number, it destroys the shown model and
 * loads the slot's model through a ShowObject. Outside callers fill the slots with SetObjectName,
 * SetObjectType, SetObjectAnimation and SetStateOfEvent. While nothing is tracked, it eases the AR
 * camera toward a fixed pose and shows textObj. It also keeps two PlayerPrefs records of seen
 * object types: a bitmask under "icon" and a digit-packed list under "stricon".
 */
using System;
using System.Collections;
using UnityEngine;
using Vuforia;

public class GameManageLocal : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake to run; later instances leave it unchanged.
    /// </summary>
    public static GameManageLocal instance = null;

    public Transform m_MainCameraOfAR;
    /// <summary>
    /// Target position for the camera ease while nothing is tracked; the matching target rotation
    /// is identity, set in ControlARMainCamera.
    /// </summary>
    private Vector3 m_EndPosition = new Vector3(0, 0, -370f);
    public UILabel m_text;
    public GameObject textObj;
    /// <summary>
    /// One entry per tracking slot, indexed 0 to 99; Awake sizes it to 100, and the scans in
    /// SetCurrnumNum and IsFindAnyTrrian rely on that size.
    /// </summary>
    private TrackState[] m_TrackState;
    private  bool m_locked;
    private System.Collections.ArrayList ObjectToFind;

    public float moveRate = 1f;
    private bool binterect = false;
    private bool bstartinte;

    private int currnum;
    /// <summary>
    /// Slot handled in the previous frame; 1000 means none, so the first tracked slot always counts
    /// as a change.
    /// </summary>
    private int oldtrackednum=1000;
    /// <summary>
    /// m_bControl marks the camera as held by this class; m_startmove stays true while the ease
    /// toward the target pose is running.
    /// </summary>
    private bool m_bControl;
    private bool m_startmove;
    private Quaternion m_EndEulerAngles;
    private Vector3 m_CurPosition;
    private Quaternion m_CurEulerAngles;

    int currentIcon = 0;
    /// <summary>
    /// One slot per card type, each holding 0 for empty or a type number plus one, in the order the
    /// types were first seen.
    /// </summary>
    int[]  curIcon;

	// Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_TrackState = new TrackState[100];
        ObjectToFind = new System.Collections.ArrayList();
        curIcon = new int[Config.MAX_ARCARD_TYPE_COUNT];
        for (int i = 0; i < curIcon.Length; i++)
        {
            curIcon[i] = 0;
        }
        // In the Windows editor both saved records are wiped, so each play session there starts
        // with no lit icons.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            PlayerPrefs.DeleteKey("icon");
            PlayerPrefs.DeleteKey("stricon");
        }
        if (PlayerPrefs.HasKey("icon"))
        {
            currentIcon = PlayerPrefs.GetInt("icon", 0);
        }
        if (PlayerPrefs.HasKey("stricon"))
        {
            GetTheValueOfArray();
        }
     }
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () 
    {
        // The camera ease runs before the tracking check, so a move armed this frame starts
        // stepping on the next frame.
        UpdateCamera();
        // Reset to the no-target value 1000 each frame so that a slot lost since the last frame is
        // not kept.
        currnum = 1000;

        //get curent tracking num {0~99}
        SetCurrnumNum(currnum);
        // The lock is re-armed on every frame with nothing tracked, which keeps textObj shown.
        if (currnum == 1000)
        {
            instance.ControlARMainCamera(true);
        }
        // oldtrackednum is updated even when the new value is 1000, so losing a target and finding
        // the same one again reloads its model.
        if (oldtrackednum != currnum)
        {
            //destroy object
            
            //enable next object
            if (currnum != 1000)
            {
                Modelmanage.Instance.DestroyModel();
                SetLoadModel(currnum);
            }

            oldtrackednum = currnum;
        }
        else if (oldtrackednum == currnum && Modelmanage.Instance.GetCurrentShowNum() != currnum && currnum != 1000)
        {
            Modelmanage.Instance.DestroyModel();
            SetLoadModel(currnum);
            oldtrackednum = currnum;
        }
    }

    public int GetIconLightingArry(int id)
    {
        // Ids past the array end read as 0, the empty value.
        if (id < curIcon.Length)
        {
            return curIcon[id];
        }
        return 0;
    }
    /// <summary>
    /// Unpacks the saved decimal number one digit per slot, filling from the last slot backward:
    /// with three slots, 120 gives [1, 2, 0]. Missing leading digits become 0.
    /// </summary>
    void GetTheValueOfArray()
    {
        int value = PlayerPrefs.GetInt("stricon",0);
        int type = 0;
        for (int i = 0; i < curIcon.Length; i++)
        {
            type = value % 10;
            
            curIcon[curIcon.Length - i - 1] = type;
            value = value / 10;
        }
    }
    public void SetIconLightedArry(TrackObjectType type)
    {
        // Stored as type plus one so that 0 can mean an empty slot.
        int icon = (int)type + 1;
        // Stops at the first slot already holding this type, returning without saving, or at the
        // first empty slot. Slots fill from the front, so no match sits after an empty one. If
        // every slot is taken, the array is saved unchanged.
        for (int i = 0; i < curIcon.Length; i++)
        {
            if (curIcon[i] == icon)
            {
                return;
            }
            else if (curIcon[i] <= 0)
            {
                curIcon[i] = icon;
                break;
            }
        }
        // Packs the slots into one decimal number with the first slot as the highest digit: [1, 3,
        // 0] becomes 130, the reverse of GetTheValueOfArray.
        int value = 0;
        for (int i = 0; i < curIcon.Length; i++)
        {
            value = value * 10 + curIcon[i];
        }
        PlayerPrefs.SetInt("stricon", value);
    }
    /// <summary>
    /// Each listed type tests its own flag in the mask kept by SetIconLighted; any other type reads
    /// as unlit.
    /// </summary>
    public bool GetIconLighting(TrackObjectType type)
    {
        int flag;
        switch (type)
        {
            case TrackObjectType.Fruit: flag = currentIcon & 0x01;
                break;
            case TrackObjectType.Animal: flag = currentIcon & 0x10;
                break;
            case TrackObjectType.Animal2: flag = currentIcon & 0x100;
                break;
            case TrackObjectType.Vegtables: flag = currentIcon & 0x1000;
                break;
            case TrackObjectType.Vehecle: flag = currentIcon & 0x10000;
                break;
            default: flag = 0;
                break;
        }
        if (flag > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets the type's flag and saves the whole mask; unlisted types leave the mask unchanged but
    /// still save it.
    /// </summary>
    public void SetIconLighted( TrackObjectType type)
    {
        int icons;
        switch (type)
        {
            case TrackObjectType.Fruit: icons = currentIcon | 0x01;
                break;
            case TrackObjectType.Animal: icons = currentIcon | 0x10;
                break;
            case TrackObjectType.Animal2: icons = currentIcon | 0x100;
                break;
            case TrackObjectType.Vegtables: icons = currentIcon | 0x1000;
                break;
            case TrackObjectType.Vehecle: icons = currentIcon | 0x10000;
                break;
            default: icons = currentIcon |0;
                break;
        }
        currentIcon = icons;
        PlayerPrefs.SetInt("icon", currentIcon);
    }
    /// <summary>
    /// Overwrites num with the lowest index whose state is true, so with slots 4 and 9 both
    /// tracked, slot 4 wins.
    /// </summary>
    void SetCurrnumNum(int num)
    {
        currnum = num;
        for (int i = 0; i < 100; i++)
        {
            bool state = GetStateOfTrackObject(i);
            if (state)
            {
                currnum = i;
                break;
            }
        }
    }
    /// <summary>
    /// Label text is the Chinese name for text setting 1, the English name for 2 and empty
    /// otherwise. A language setting of 0 sets ischinese false.
    /// </summary>
    void SetLoadModel(int currnum)
    {
        ShowObject so=new ShowObject();
        so.num = currnum;
        so.name = m_TrackState[currnum].name;
        string chinesename = DownloadManager.instance.GetArcardDownloadChineseNameByName(m_TrackState[currnum].name);
        string englishname = DownloadManager.instance.GetArcardDownloadEnglishNameByName(m_TrackState[currnum].name);
        if (m_text != null)
        {
            int stateofchainorenglish = settings.instance.GetSettingTextState();
            if (stateofchainorenglish == 1)
            {
                m_text.text = chinesename;
            }
            else if (stateofchainorenglish == 2)
            {
                m_text.text = englishname;
            }
            else
            {
                m_text.text = string.Empty;
            }
        }

        so.ctime = 0.5f;
        so.isanimation = m_TrackState[currnum].cannimation;
        int language = settings.instance.GetSettingLanguageState();
        if (language == 0)
        {
            so.ischinese = false;
        }
        else
        {
            so.ischinese = true;
        }
        so.type = m_TrackState[currnum].type;
        // Loading a model also records its type in the persisted seen list.
        SetIconLightedArry(m_TrackState[currnum].type);
        so.isaudio = true;
        Debug.Log(m_TrackState[currnum].name);
        so.localPath = DownloadManager.instance.GetArcardDownloadPathByName(m_TrackState[currnum].name);
        Modelmanage.Instance.LoadModel(so);
    }
    public string GetTypeString(TrackObjectType type)
    {
        string s=string.Empty;
        switch (type)
        {
            case TrackObjectType.Fruit:
                s = "Fruit";
                break;
            case TrackObjectType.Animal:
                s = "Animal1";
                break;
            case TrackObjectType.Animal2:
                s = "Animal2";
                break;
            case TrackObjectType.Vegtables:
                s = "Vegtable";
                break;
            case TrackObjectType.Vehecle:
                s = "Vehecle";
                break;
            default: 
                break;
        }
        return s;
    }
    /// <summary>
    /// 1000 never equals a tracked slot, so the next frame that tracks anything sees a change and
    /// reloads.
    /// </summary>
    public void ReSetCurrentTrackedNum()
    {
        oldtrackednum = 1000;
    }
    public bool IsFindAnyTrrian()
    {
        for (int i = 0; i < 100; i++)
        {
            if (m_TrackState[i].state == true)
            {
                return true;
            }
        }
        return false;
    }
    public void AddTrackeStateObject(TrackState tracke)
    {
        ObjectToFind.Add(tracke);
    }
    public void SetTrackeStateObjectTypeByName(string name,TrackObjectType type)
    {
        for (int i = 0; i < ObjectToFind.Count; i++)
        {
            if (((TrackState)ObjectToFind[i]).name == name)
            {
            }
        }
    }

    public void SetObjectType(int num,TrackObjectType type)
    {
        m_TrackState[num].type = type;
    }
    public void SetObjectAnimation(int num, bool b)
    {
        m_TrackState[num].cannimation=b;
    }
    /// <summary>
    /// Keeps the text before the first '-' and appends "55", so "apple-01" becomes "apple55"; a
    /// name without '-' is used whole. The path lookup uses that built name.
    /// </summary>
    public void SetObjectName(int num, string name)
    {
        string[] parts = name.Split('-');
        m_TrackState[num].name =parts[0]+"55";
        m_TrackState[num].loadedPath = DownloadManager.instance.GetArcardDownloadPathByName(m_TrackState[num].name);
    }

    /// <summary>
    /// Update reads this flag on its next frame through SetCurrnumNum.
    /// </summary>
    public void SetStateOfEvent(int num, bool bfind)
    {
        if (!m_TrackState[num].state && bfind)
        {
        }
        else if (m_TrackState[num].state && !bfind)
        {
        }
        m_TrackState[num].state = bfind;
    }
    public bool GetStateOfTrackObject(int num)
    {
        // Indices of 100 and above read as not found instead of going past the array.
        if (num >= 100) { return false; }
        return m_TrackState[num].state;
    }
    public string GetNameOfTrackObject(int num)
    {
        return m_TrackState[num].name;
    }
    public TrackObjectType GetTypeOfTrackObject(int num)
    {
        return m_TrackState[num].type;
    }
    public TrackState GetTrackObjectById(int num)
    {
        return m_TrackState[num];
    }
    public bool GetLocked()
    {
        return m_locked;
    }

    /// <summary>
    /// Nothing happens if no camera is assigned.
    /// </summary>
    public void ControlARMainCamera(bool blocked)
    {
        m_EndEulerAngles = Quaternion.Euler(new Vector3(0, 0, 0));
        if (m_MainCameraOfAR != null)
        {
            LockedCameraTransform(blocked);
        }
    }
    void UpdateCamera()
    {
        // Each frame moves position and rotation by the fraction deltaTime * moveRate of the
        // remaining gap, so motion slows near the target. At 60 frames per second with moveRate 1,
        // each step covers about one sixtieth of what is left.
        if (m_bControl&&m_startmove)
        {
            m_CurPosition = m_MainCameraOfAR.transform.position;
            m_CurEulerAngles = m_MainCameraOfAR.transform.rotation;
            if (m_CurEulerAngles != m_EndEulerAngles)
            {
                m_MainCameraOfAR.transform.rotation = Quaternion.Lerp(m_CurEulerAngles, m_EndEulerAngles, Time.deltaTime * moveRate);
            }
            if (m_CurPosition != m_EndPosition)
            {
                m_MainCameraOfAR.transform.position = Vector3.Lerp(m_CurPosition, m_EndPosition, Time.deltaTime * moveRate);
            }

            // The distance uses the position from before this frame's step; once it is under 0.1,
            // the pose snaps exactly to the target and the ease stops.
            if (Vector3.Distance(m_CurPosition, m_EndPosition) < 0.1f)
            {
                m_startmove = false;
                m_MainCameraOfAR.transform.rotation = m_EndEulerAngles;
                m_MainCameraOfAR.transform.position = m_EndPosition;
            }
        }
    }
    /// <summary>
    /// Locking arms the ease and shows textObj, and unlocking hides it; textObj must be assigned
    /// either way.
    /// </summary>
    void LockedCameraTransform(bool blocked)
    {
        if (blocked)
        {
            m_bControl = true;
            m_startmove = true;
            m_CurPosition = m_MainCameraOfAR.transform.position;
            m_CurEulerAngles = m_MainCameraOfAR.transform.rotation;
            textObj.SetActive(true);

        }
        else
        {
            m_bControl = false;
            m_startmove = false;
            textObj.SetActive(false);
        }
    }

    

    /// <summary>
    /// True only once the camera is held and its ease has finished.
    /// </summary>
    public bool CanTranslateModel()
    {
        return m_bControl && !m_startmove;
    }

}
