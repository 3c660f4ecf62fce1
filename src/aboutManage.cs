/*
 * Pages through panels with matching indicator images, showing one panel at a time with its
 * indicator red and the others white; next and previous share the index cur and wrap at both ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class aboutManage : MonoBehaviour {
	public Image[] m_image;
	public GameObject[] m_obj;
	private int cur = 0;
	// Use this for initialization
	void Start () {
		// Assumes at least one entry and that m_obj is at least as long as m_image, since the
		// second loop indexes m_obj by m_image's length.
		for (int i = 0; i < m_image.Length; i++) {
			m_image[i].color = new Color(255,255,255);
		}
		for (int i = 0; i < m_image.Length; i++) {
			m_obj[i].SetActive(false);
		}
		m_image[0].color = new Color(255,0,0);
		m_obj [0].SetActive (true);

	}
	
	// Update is called once per frame
	void Update () {
	}

	public void next()
	{
		if(m_obj.Length <= 0)
		{
			return ;
		}
		m_obj [cur].SetActive (false);
		m_image [cur].color = new Color(255,255,255);
		cur++;
		// With 3 panels, next from index 2 goes back to 0.
		if (cur >= m_obj.Length) {
			cur = 0;		
		}
		m_obj [cur].SetActive (true);
		m_image [cur].color = new Color(255,0,0);
	}

	public void previous()
	{
		if (m_obj.Length <= 0) {
			return;		
		}
		m_obj [cur].SetActive (false);
		m_image [cur].color = new Color (255, 255, 255);
		cur--;
		// With 3 panels, previous from 0 goes to 2.
		if (cur < 0) {
			cur = m_obj.Length-1;		
		}
		m_obj [cur].SetActive (true);
		m_image [cur].color = new Color (255, 0, 0);
	}
}
