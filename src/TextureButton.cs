using UnityEngine;

public class TextureButton : MonoBehaviour {

	public GameObject tex1;
	public GameObject tex2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnHover(bool isOver){

		if(isOver){
			tex2.SetActive (true);
			tex1.SetActive (false);
		} else {
			tex1.SetActive (true);
			tex2.SetActive (false);
		}
	}

}
