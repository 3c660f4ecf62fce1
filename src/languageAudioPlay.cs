/*
 * Switches two button images between language sprite sets and forwards replay and other audio
 * requests to Modelmanage. UpdateUI records whether English is current, and PlayAudio combines
 * that flag with the current show number to choose the language.
 */
using UnityEngine;
using UnityEngine.UI;

public class languageAudioPlay : MonoBehaviour
{
	public Sprite[] m_replaysprite;
	public Sprite[] m_othersprite;
	public Image m_replayimage;
	public Image m_otherimage;
	private bool m_currentenglish;
	// Use this for initialization
	void Start () {
		// Both images stay hidden until UpdateUI first runs.
		if(m_replayimage!=null)
		{
			m_replayimage.enabled = false;
		}
		if(m_otherimage!=null)
		{
			m_otherimage.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void UpdateUI(bool currentenglish)
	{
		m_currentenglish = currentenglish;
		if(m_replayimage!=null)
		{
			m_replayimage.enabled = true;
		}
		if(m_otherimage!=null)
		{
			m_otherimage.enabled = true;
		}
		// English shows replay sprite 1 and other sprite 0, otherwise the pair swaps, so each
		// array needs at least two entries.
		if(currentenglish)
		{
			if(m_replayimage!=null)
			{
				m_replayimage.sprite = m_replaysprite[1];
			}
			if(m_otherimage!=null)
			{
				m_otherimage.sprite = m_othersprite[0];
			}
		}
		else
		{
			if(m_replayimage!=null)
			{
				m_replayimage.sprite = m_replaysprite[0];
			}
			if(m_otherimage!=null)
			{
				m_otherimage.sprite = m_othersprite[1];
			}
		}
	}

	public void PlayAudio(bool breplay)
	{
		int num = Modelmanage.Instance.GetCurrentShowNum();
		if (breplay) {
			Debug.Log("breplay");
			// Replay passes true only when English is current and num is under 1000; every other
			// case passes false.
			if(m_currentenglish && num < 1000)
			{
				Modelmanage.Instance.PlayChineseOrEnglish(true);
			}else{
				Modelmanage.Instance.PlayChineseOrEnglish(false);
			}
		} else {
			Debug.Log("other"+num);
			// Other passes false when English is current and num is under 1000, else true when num
			// is 0 to 99, and makes no call for any other num.
			if(m_currentenglish && num < 1000)
			{
				Modelmanage.Instance.PlayChineseOrEnglish(false);
			}
			else if (num >= 0 && num <= 99) {
				Modelmanage.Instance.PlayChineseOrEnglish(true);		
			}
		}
	}
}
