/*
 * Loads the scene named by LoadingName asynchronously from Start and drives a progress bar that
 * rises one percent per frame, activating the scene only once the bar reaches 100.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

//异步加载场景类
public class SceneLoading : MonoBehaviour {
    public UIProgressBar progress;

    AsyncOperation ao;
    public UILabel m_lable;
    public string LoadingName;

    float prog;
    void Start () {
        StartCoroutine(StartLoading(LoadingName));
	}
	
	// Update is called once per frame
	void Update () {
        if (ao!=null)
        {
            Debug.Log(prog);
            progress.value = ao.progress*100;
        }
    }
    IEnumerator StartLoading(string scene)
    {
        int displayProgress = 0;
        int toProgress = 0;
        AsyncOperation op = Application.LoadLevelAsync(scene);
        // With activation held back, op.progress stops at 0.9, which is why the first loop ends at
        // 0.9 instead of 1.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            // The bar chases the real progress one step per frame; at op.progress 0.45, toProgress
            // is 45 and the bar climbs to 0.45.
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                ++displayProgress;

                prog = displayProgress;

                progress.value = displayProgress / 100f;
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }

        // Fills the last part of the bar to 100 before letting the scene activate.
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            ++displayProgress;
            prog = displayProgress;
            progress.value = displayProgress / 100f;
            yield return new WaitForEndOfFrame();
        }
        op.allowSceneActivation = true;
    }
     
}
