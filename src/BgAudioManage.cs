/*
 * Each frame re-reads the saved global and background sound settings. The background AudioSource
 * is enabled only when neither is 0, so the global setting overrides the background one.
 */
using UnityEngine;

public class BgAudioManage : MonoBehaviour
{
    public AudioSource m_bgAudio;
    /// <summary>
    /// Both states default to 1 (on) until their keys exist.
    /// </summary>
    private int bgAudioState = 1;
    private int allAudioState = 1;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.HasKey("AduioBg"))
            bgAudioState = PlayerPrefs.GetInt("AduioBg");
        if (PlayerPrefs.HasKey("AduioAll"))
            allAudioState = PlayerPrefs.GetInt("AduioAll");
        if (allAudioState==0)
        {
            m_bgAudio.enabled = false;
        }
        else if (bgAudioState == 0)
        {
            m_bgAudio.enabled = false;
        }
        else
        {
            m_bgAudio.enabled = true;
        }
    }
}
