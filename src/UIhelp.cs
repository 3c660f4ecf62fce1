/*
 * Keeps a static reference to the first instance and shows the first two help objects on start. It
 * hides any help object one second after hideUI is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIhelp : MonoBehaviour
{
    public static UIhelp instance = null;
    public GameObject[] m_objecthelp;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    // Use this for initialization
    void Start()
    {
        // m_objecthelp must hold at least two entries or these lookups throw.
        if (m_objecthelp[0] != null)
            m_objecthelp[0].SetActive(true);
        if (m_objecthelp[1] != null)
            m_objecthelp[1].SetActive(true);
    }
    
    // Update is called once per frame
    void Update()
    {

    }
    public void hideUI(int num)
    {
        StartCoroutine(hide(num));
    }

    IEnumerator hide(int num)
    {
        yield return new WaitForSeconds(1);
        // Out-of-range or null entries are ignored.
        if (num >= 0 && num < m_objecthelp.Length && m_objecthelp[num] != null)
        {
            m_objecthelp[num].SetActive(false);
        }

    }
}
