using UnityEngine;

public class SetCameraBlur : MonoBehaviour {

	public BoxBlurShaderCtrl m_blur;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		m_blur.enabled = false;
	}
}
