/*
 * Drives indicator images for the selected model. In locked mode m_image highlights index mod 5;
 * in unlocked mode each of Yushuchu2 half-filled images stands for two indices. Reset redraws
 * everything, and SetUItraggle moves the highlight from slot cur to the new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModelViewUItraggle : MonoBehaviour {

    public Image[] m_image;
    public Image[] m_unlockedimage;
    public GameObject[] m_unlockedObj;
    public Color m_Normal;
    public Color m_high;
    int cur;
    bool m_unlocked;
    public GameObject m_lock;
    public int Yushuchu2=10;
	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}
    /// <summary>
    /// m_unlockedObj must be at least as long as m_unlockedimage, since both are indexed by one
    /// loop.
    /// </summary>
    public void Reset(int num,bool isunlocked)
    {
        int current=GetUINum(num, isunlocked);
        for (int i = 0; i < m_image.Length; i++)
        {
            m_image[i].enabled = false;
        }
        for (int i = 0; i < m_unlockedimage.Length; i++)
        {
            m_unlockedimage[i].enabled = false;
            m_unlockedObj[i].SetActive(false);
        }
        if(!isunlocked)
        {
            for (int i = 0; i < m_image.Length; i++)
            {
                m_image[i].enabled = true;
                m_image[i].color = m_Normal;
            }
            m_image[current].color = m_high;
        }
        else
        {
            m_lock.SetActive(false);
            for (int i = 0; i < m_unlockedimage.Length; i++)
            {
                m_unlockedObj[i].SetActive(true);
                m_unlockedimage[i].enabled = true;
                m_unlockedimage[i].color = m_Normal;
                m_unlockedimage[i].fillOrigin = 0; m_unlockedimage[i].fillAmount = 0.0f;
            }
            m_unlockedimage[current].color = m_high;
            // With Yushuchu2 at 10, index 27 gives slot 7 and 7 / 2 = 3, below 5, so origin 1.
            // Index 37 gives slot 7 and 17 / 2 = 8, so origin 0: indices sharing a slot fill
            // opposite halves.
            m_unlockedimage[current].fillOrigin = num % 20 / 2 >= Yushuchu2/2 ? 0 : 1;m_unlockedimage[current].fillAmount = 0.5f;
        }
        cur = current;
        m_unlocked = isunlocked;
    }
    public void SetUItraggle(int num, bool isunlocked, bool end=false)
    {
        // The end case always highlights m_image[5], so m_image needs at least six entries; cur
        // becomes 5 for the next call.
        if (end)
        {
            m_image[cur].color = m_Normal;
            m_image[5].color = m_high;
            cur = 5;
            Debug.Log("555555555555555555555555");
            return;
        }
        int current = GetUINum(num, isunlocked);
        if (!isunlocked)
        {
            m_image[cur].color = m_Normal;
            m_image[current].color = m_high;
        }
        else
        {
            // Empties the previous slot before filling the new one, so one half-fill shows at a
            // time.
            m_unlockedimage[cur].color = m_Normal;
            m_unlockedimage[cur].fillOrigin = 0;m_unlockedimage[cur].fillAmount = 0.0f;
            Debug.Log(num % 20 / 2);
            if (num % 20 / 2 >= Yushuchu2/2)
            {
                m_unlockedimage[current].fillOrigin = 0;
            }
            else
            {
                m_unlockedimage[current].fillOrigin = 1;
            }
            m_unlockedimage[current].color = m_high;
            m_unlockedimage[current].fillAmount = 0.5f; 
        }
        cur = current;
    }
    /// <summary>
    /// Index 12 gives slot 2 in both modes with the default Yushuchu2 of 10.
    /// </summary>
    int GetUINum(int num,bool isunlocked)
    {
        int value = 0;
        if (!isunlocked)
        {
            value = num % 5;
        }
        else
        {
            value = num % Yushuchu2;
        }
        return value;
    }
}
