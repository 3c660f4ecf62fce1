/*
 * First Escape press shows m_quit and opens a three-second window; a second press within it quits
 * the app, otherwise Update hides m_quit again.
 */
using UnityEngine;

public class AndroidCloseApp : MonoBehaviour
{
	public GameObject m_quit = null;
	private bool m_bstart;
	private float m_Oncetime;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (m_bstart) 
		{
			float nowTime = Time.time;
			// E.g. a first press at 10.0 s expires once Time.time exceeds 13.0.
			if (nowTime - m_Oncetime > 3) 
			{//3秒内检测返回键有没有再次按下
				m_bstart = false;
				m_quit.SetActive(false);
			}
		}
		//监听返回键  

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("escape");
			if (!m_bstart)
			{
				m_Oncetime = Time.time;
				m_bstart = true;
				m_quit.SetActive(true);
			}
			else 
			{
				Debug.Log("quit");
				Application.Quit();
			}
		}
	}
}
