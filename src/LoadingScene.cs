using UnityEngine;

public class LoadingScene : MonoBehaviour
{
	public string sceneName;
	public bool m_isescape;
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update()
	{
		 // Escape, which is also the Android back key, loads only when m_isescape is set. A click
		 // always loads.
		 if(!m_isescape)
				 return;
		 if (Input.GetKeyDown(KeyCode.Escape))
		 {
				 Application.LoadLevel(sceneName);
		 }


	}
	void OnClick()
	{
		Application.LoadLevel(sceneName);
	}
}
