/*
 * Quit-confirmation panel: Start sets the label's prompt, OnCencel removes the panel's GameObject,
 * and OnEnter quits the application. Goback only logs an Escape press on Android.
 */
using UnityEngine;

public class GobackAndroid : MonoBehaviour {
    public UILabel label;
	// Use this for initialization
	void Start () {
        label.text = "是否退出程序？";
	}
	
	// Update is called once per frame
	void Update () 
    {
	}
    public void OnCencel()
    {
        Destroy(this.gameObject);
    }
    public void OnEnter()
    {
        Application.Quit();
    }
    
    public static void Goback(string scene)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if ( Input.GetKeyDown(KeyCode.Escape) )
            {
                Debug.Log("一已经点击了返回键");
            }
        }
    }
}
