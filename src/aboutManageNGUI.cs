/*
 * Pages through parallel arrays of panels and indicator sprites, showing one panel at a time with
 * its sprite at full alpha and the rest at half.
 */
using UnityEngine;

public class aboutManageNGUI : MonoBehaviour {

	public UISprite[] m_sprite;

	public GameObject[] m_obj;

	private int cur;

	/// <summary>
	/// Only the first instance to start is stored; later ones leave it unchanged.
	/// </summary>
	public static aboutManageNGUI instance;
	// Use this for initialization
	void Start () {
		if(instance == null){
			instance = this;
		}

		for(int i = 0;i < m_sprite.Length;i++){
			m_sprite[i].alpha = 0.5f;
		}
		for(int i = 0;i < m_sprite.Length;i++){
			m_obj[i].SetActive(false);
		}

		m_sprite[0].alpha = 1.0f;
		m_obj[0].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void next(){
		if(m_obj.Length <= 0){
			return;
		}

		m_obj[cur].SetActive(false);
		m_sprite[cur].alpha = 0.5f;
		// Wraps around: with three pages, moving past index 2 returns to 0, and previous wraps
		// from 0 to the last.
		cur ++;

		if(cur >= m_obj.Length){
			cur = 0;
		}
		m_obj[cur].SetActive(true);

		m_sprite[cur].alpha = 1.0f;

	}

	public void previous(){
		if(m_obj.Length <= 0){
			return;
		}

		m_obj[cur].SetActive(false);
		m_sprite[cur].alpha = 0.5f;
		cur --;

		if(cur < 0){
			cur = m_obj.Length - 1;
		}
		
		m_obj[cur].SetActive(true);
		
		m_sprite[cur].alpha = 1.0f;

	}
}
