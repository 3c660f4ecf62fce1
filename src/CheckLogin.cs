/*
 * On click, shows either unLockObject or m_login depending on the saved "lock" value. Update
 * re-reads that value every frame, so changes stored elsewhere take effect.
 */
using UnityEngine;

public class CheckLogin : MonoBehaviour
{
    int lockNum;
    public GameObject unLockObject;
    public GameObject m_login;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("lock"))
        {
            lockNum = PlayerPrefs.GetInt("lock");
        }
    }

    // Update is called once per frame
    void Update()
    {
        lockNum = PlayerPrefs.GetInt("lock");
    }

    void OnClick()
    {
        // Only 1 shows the unlock object; a missing key reads as 0 and shows the login object.
        if(lockNum==1)
        {
            unLockObject.SetActive(true);
            m_login.SetActive(false);
        }
        else
        {
            unLockObject.SetActive(false);
            m_login.SetActive(true);
        }
        
    }
}
