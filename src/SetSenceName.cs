using UnityEngine;

public class SetSenceName : MonoBehaviour {

	public string name;
	public static string lastsence = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}	

	void OnClick(){	
		lastsence = name;
		Application.LoadLevel ("Setting");
	}
}
