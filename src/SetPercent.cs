using UnityEngine;

public class SetPercent : MonoBehaviour {

	private UILabel m_UILabel;

	public UIScrollBar bar;

	// Use this for initialization
	void Start () {
		m_UILabel = GetComponent<UILabel> ();
	}
	
	// Update is called once per frame
	void Update () {
		m_UILabel.text = bar.barSize * 100 + " %";
	}
}
