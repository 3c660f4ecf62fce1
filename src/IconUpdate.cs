/*
 * Shows one image per slot of GameManageLocal's seen-type list. Images start hidden, and each
 * frame a slot with a nonzero value shows sprite value minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconUpdate : MonoBehaviour {
    public Image[] m_image;
    public Sprite[] m_sprite;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < m_image.Length; i++)
        {
            m_image[i].enabled = false;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        updateIcon();
	}
    /// <summary>
    /// Nothing here hides an image again once shown.
    /// </summary>
    void updateIcon()
    {
        for (int i = 0; i < m_image.Length; i++)
        {
            int num = GameManageLocal.instance.GetIconLightingArry(i);
            if (num > 0)
            {
                m_image[i].enabled = true;
                m_image[i].sprite = m_sprite[num-1];
            }
        }
    }
}
