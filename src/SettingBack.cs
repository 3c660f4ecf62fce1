using UnityEngine;

public class SettingBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnClick();
		}

	}

	void OnClick(){
		if(SetSenceName.lastsence == "AR"){
			Application.LoadLevel ("loading1");
		}else if(SetSenceName.lastsence == "ViewModel"){
			Application.LoadLevel ("loading2");
		}else{
			Application.LoadLevel ("StartScene");
		}
	}
}
