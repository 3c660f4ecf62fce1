using UnityEngine;
using System.Security.Cryptography;

public class Setting : MonoBehaviour {

	public GameObject help;
	public bool isOn;

	public GameObject m_camera;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}
	
	void OnClick () { 
		if(isOn){
			help.SetActive(true);
			if(m_camera != null){
				m_camera.SetActive(false);
			}
		}else{
			help.SetActive(false);
			if(m_camera != null){
				m_camera.SetActive(true);
			}
		}

	} 


}
