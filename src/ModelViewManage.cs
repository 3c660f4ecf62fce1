/*
 * Browses downloadable models by index in blocks of twenty per type. SetViewType sets the range
 * min to max, next and previous step currnum through it with wraparound, and Update loads the
 * model at currnum when it changes. Each step tells m_traggle which indicator to highlight. Names,
 * description and path come from DownloadManager by index. UnLock hands off to m_demo, and
 * SucceedUnLock saves the unlock and recomputes the range.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelViewManage : MonoBehaviour {
    public ModelViewNGUItraggle m_traggle;
    /// <summary>
    /// 1001 is the no-selection value that Update skips until SetViewNum sets currnum to min.
    /// </summary>
    int currnum = 1001;
    int oldtrackednum = 1000;

    int min;
    int max;

    int NumLock = 1;
    /// <summary>
    /// 100 matches no type, so the first SetViewNum call always runs.
    /// </summary>
    int curtype = 100;
    public UILabel m_text;
    public Text m_description;
    public GameObject m_UnlockedPanle;
    public Demo m_demo;
	// Use this for initialization
	void Start () {
        // In either editor the saved unlock flag is cleared at start.
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            PlayerPrefs.DeleteKey("lock");
        }
        SetViewType(TrackObjectType.Fruit);
        if (m_UnlockedPanle != null)
        {
            m_UnlockedPanle.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        // A new index, or an unchanged one the model manager is not showing, destroys the shown
        // model and loads currnum.
        if (oldtrackednum != currnum && currnum != 1001)
        {
            //destroy object
            
            //enable next object
            Modelmanage.Instance.DestroyModel();
            SetLoadModel(currnum);

            oldtrackednum = currnum;
        }
        else if (oldtrackednum == currnum && Modelmanage.Instance.GetCurrentShowNum() != currnum && currnum != 1001)
        {
            Modelmanage.Instance.DestroyModel();
            SetLoadModel(currnum);
            oldtrackednum = currnum;
        }
	}
    public void UnLock()
    {
        m_demo.GetUserInfor();
    }
    public void SucceedUnLock()
    {
        Debug.Log("********succeed unlocked the app");
        // Saves the unlock flag and rebuilds the range for the current type; currnum is kept, and
        // the indicator is redrawn in unlocked mode.
        PlayerPrefs.SetInt("lock", 1);
        int Percent = 19;
        NumLock = 1;
        Debug.Log("%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%%unlock");
        CulculateMaxMin(curtype, Percent);
        if (m_traggle != null)
        {
            m_traggle.Reset(currnum,true);
        }
    }
    public void SetViewType(TrackObjectType type1)
    {
        SetViewNum((int)type1);
    }
    public void SetViewNum(int type)
    {
        // Repeated calls for the type already shown return early, so currnum is not reset to min.
        if (type == curtype) { return; }
        curtype = type;
        int Percent = 4;
        bool closelock = false;
        Percent = 19;
        closelock = true;
        CulculateMaxMin(type, Percent);
        currnum = min;
        Debug.Log(currnum + "currnum " + max);
        if (m_traggle != null)
        {
            m_traggle.Reset(currnum,closelock);
        }
    }

    /// <summary>
    /// min is 20 times the type and max is min plus Percent, so type 2 with Percent 19 gives 40 to
    /// 59. Other type values leave min and max unchanged.
    /// </summary>
    void CulculateMaxMin(int type, int Percent)
    {
        switch (type)
        {
            case 0:
                min = 0; max = min + Percent;
                break;
            case 1:
                min = 10 * (type * 2);
                max = min + Percent;
                break;
            case 2:
                min = 10 * (type * 2);
                max = min + Percent;
                break;
            case 3:
                min = 10 * (type * 2);
                max = min + Percent;
                break;
            case 4:
                min = 10 * (type * 2);
                max = min + Percent;
                break;
            default:
                break;
        }
    }
    public void next()
    {
        // Without the lock branch, stepping past max wraps to min: with range 40 to 59, next from
        // 59 gives 40.
        if (currnum + 1 > max && NumLock<=0)
        {
            //stopshow,and play anim
            if (m_UnlockedPanle != null)
            {
                m_UnlockedPanle.SetActive(true);
            }
            m_traggle.SetUItraggle(currnum,NumLock>0?true:false,true);
            return;
        }
        currnum += 1;
        if (currnum > max)
        {
            currnum = min;
        }
        m_traggle.SetUItraggle(currnum, NumLock > 0 ? true : false);
        Debug.Log(currnum+" currnum and max "+max);
    }
    public void previous()
    {
        // currnum - 1 == min - 1 means currnum equals min; otherwise previous from min wraps to
        // max.
        if (currnum - 1 == min-1 && NumLock <= 0)
        {
            //stopshow,and play anim
            if (m_UnlockedPanle != null)
            {
                m_UnlockedPanle.SetActive(true);
            }
            if (m_traggle != null)
            {
                m_traggle.SetUItraggle(currnum, NumLock > 0 ? true : false, true);
            }
            return;
        }
        currnum -= 1;
        if (currnum <= min-1)
        {
            currnum = max;
        }
        m_traggle.SetUItraggle(currnum, NumLock > 0 ? true : false);
    }
    public void ResetSelectModel()
    {
        // Only moves the selection; Update sees the change and loads the model on its next frame.
        currnum = min;
        m_traggle.SetUItraggle(currnum, NumLock > 0 ? true : false);
    }
    void SetLoadModel(int currnum)
    {
        ShowObject so = new ShowObject();
        so.num = currnum;
        so.name = DownloadManager.instance.GetArcardDownloadNameByIndex(currnum);
        string chinesename = DownloadManager.instance.GetArcardDownloadChineseNameByIndex(currnum);
        string englishname = DownloadManager.instance.GetArcardDownloadEnglishNameByIndex(currnum);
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
        string des = DownloadManager.instance.GetArcardDownloadDescriptionByIndex(currnum);
        if (m_description != null)
        {
            m_description.text = des;
        }
        
        so.ctime = 0.01f;
            so.isanimation = true;
        // The type comes from the block of twenty, matching CulculateMaxMin: index 45 gives type
        // 2.
        so.type = (TrackObjectType)(currnum/20);
        so.isaudio = true;
        int language=  settings.instance.GetSettingLanguageState();
        if (language == 0)
        {
            so.ischinese = false;
        }
        else{
            so.ischinese = true;
        }
        so.localPath = DownloadManager.instance.GetArcardDownloadPathByIndex(currnum);
        Modelmanage.Instance.LoadModel(so);
    }
    /// <summary>
    /// Types outside the five listed give an empty string.
    /// </summary>
    string GetTypeString(TrackObjectType type)
    {
        string s = string.Empty;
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
}
