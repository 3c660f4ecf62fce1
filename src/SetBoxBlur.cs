using UnityEngine;

public class SetBoxBlur : MonoBehaviour {

	public BoxBlurShaderCtrl m_box;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetBoxTrue(){
		m_box.enabled = true;
	}

	public void SetBoxFalse(){
		m_box.enabled = false;
	}
}
