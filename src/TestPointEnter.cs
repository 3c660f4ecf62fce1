using UnityEngine;

public class TestPointEnter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Only logs the given string.
	/// </summary>
	public void ShowPointEnter(string s){
		Debug.Log(s);
	}
}
