using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间


public class SetobjectActive : MonoBehaviour {

    public bool m_b;
    public GameObject m_obj;
    
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The default of true lets a button call this with no argument to show m_obj.
    /// </summary>
    public void SetThisActive(bool ac=true)
    {
        Debug.Log("SetThisActive" + ac);
        m_obj.SetActive(ac);
    }

    /// <summary>
    /// Uses the inspector flag m_b, so one method can show or hide a panel depending on setup.
    /// </summary>
    public void SetPanelActive()
    {
        m_obj.SetActive(m_b);
        
    }

    
}
