/*
 * Loads the scene named LoadingName in the background and fills a scroll bar as a progress
 * display. The new scene is not activated until the bar reaches full.
 */
using UnityEngine;
using System.Collections;

public class AsynLoading : MonoBehaviour
{
    public UIScrollBar progress;
    private AsyncOperation op;
    public string LoadingName;
    private float prog;
    void Start()
    {
        LoadScene();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void LoadScene()
    {
        StartCoroutine(StartLoading(LoadingName));
        
    }
    IEnumerator StartLoading(string scene)
    {
        int displayProgress = 0;
        int toProgress = 100;
        op = Application.LoadLevelAsync(scene);
        // Keeps the loaded scene from replacing this one until the progress loop below finishes.
        op.allowSceneActivation = false;
        while (displayProgress < toProgress)
        {
            // Progress rises by 2 each frame whatever the real load state is, so the bar takes 50
            // frames to reach 100.
            displayProgress += 2;
            prog = displayProgress;
            progress.barSize = displayProgress / 100.0f;
            yield return new WaitForEndOfFrame();
        }
        if (displayProgress > 99)
        {
            op.allowSceneActivation = true;
        }
    }
}
