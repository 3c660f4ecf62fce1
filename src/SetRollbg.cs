using UnityEngine;

public class SetRollbg : MonoBehaviour {

	public GameObject rollbg;

	public GameObject m_panel;

	private UIPanel m_UIPanel;

	// Use this for initialization
	void Start () {
		m_UIPanel = m_panel.GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_UIPanel.clipOffset.y < -10.0f){
			rollbg.SetActive(true);
		}else{
			rollbg.SetActive(false);
		}
	}
}
