/*
 * Reads the saved global sound setting at startup and switches every AudioSource in m_audio on or
 * off to match it.
 */
using UnityEngine;
public class AllAudio : MonoBehaviour
{
    public AudioSource[] m_audio;
    /// <summary>
    /// Defaults to 1 (on) when the "AduioAll" key has never been saved; only a stored 0 turns the
    /// sources off.
    /// </summary>
    private int allAudioState = 1;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("AduioAll"))
            allAudioState = PlayerPrefs.GetInt("AduioAll");
        if(allAudioState==0)
        {
            for (int i = 0; i < m_audio.Length; i++)
            {
                m_audio[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < m_audio.Length; i++)
            {
                m_audio[i].enabled = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
       
    }
}
