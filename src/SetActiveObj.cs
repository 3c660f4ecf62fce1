using UnityEngine;

public class SetActiveObj : MonoBehaviour {

	public bool isTrue;

	public GameObject obj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		obj.SetActive(isTrue);
	}
}
