using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

//场景管理类相当于所有场景切换的中间类
public class SceneManage : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    /// <summary>
    /// Loads scene s by name, replacing the current scene; unlike SceneLoading it shows no
    /// progress.
    /// </summary>
    public void GoToNextScene(string s)
    {
        Application.LoadLevel(s);
    }

}
