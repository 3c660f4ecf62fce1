using UnityEngine;

public class About : MonoBehaviour
{
    public string url;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// NGUI sends OnClick; the url field is opened in the system browser.
    /// </summary>
    void OnClick()
    {
        Application.OpenURL(url);
    }
}
