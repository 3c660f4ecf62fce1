/*
 * Shows and toggles a saved sound setting. The "Audio" PlayerPrefs value picks which of two
 * sprites the button shows, and each click flips the stored value between 0 and 1.
 */
using UnityEngine;

public class AudioManage : MonoBehaviour
{
    public bool isAudioOff=false;
    public int AudioNum;
    public UISprite m_UISprite;
  
    // Use this for initialization
    void Start()
    { 
        // GetInt returns 0 for a missing key, so the first run starts in the 0 state.
        AudioNum = PlayerPrefs.GetInt("Audio");
        if (AudioNum > 0)
        {
            m_UISprite.spriteName = "BB-new－15-12-30 UI-C-33";
        }
        else
        {
            m_UISprite.spriteName = "BB-new－15-12-30 UI-C-32";
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Re-applied every frame so the sprite follows AudioNum after a click.
        if (AudioNum > 0)
        {
            m_UISprite.spriteName = "BB-new－15-12-30 UI-C-33";
        }
        else
        {
            m_UISprite.spriteName = "BB-new－15-12-30 UI-C-32";
        }
    }

    void  OnClick()
    {
        // A click with AudioNum 1 stores 0 through AudioOn; a click with 0 stores 1 through
        // AudioOff.
        if (AudioNum > 0)
        {
            AudioOn();
        }
        else
        {
            AudioOff();
        }
    }

    public void AudioOff()
    {
        Debug.Log("Audioff");
        PlayerPrefs.SetInt("Audio", 1);
        AudioNum = PlayerPrefs.GetInt("Audio");
    }
    public void AudioOn()
    {
        Debug.Log("AudioOn");
        PlayerPrefs.SetInt("Audio", 0);
        AudioNum = PlayerPrefs.GetInt("Audio");
    }
}
