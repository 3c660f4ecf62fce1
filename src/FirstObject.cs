/*
 * Shows the help object only the first time the AR or ModelView scene starts. Each scene kind is
 * remembered under its own PlayerPrefs key.
 */
using UnityEngine;

public class FirstObject : MonoBehaviour
{
    public GameObject help;
    private int firstAr;
    private int firstView;
    public enum senceName
    {
        AR,
        ModelView
    }
    public senceName  name;
    // Use this for initialization
    void Start()
    {
        // On iPhone the saved "icon" key is cleared every time this starts.
        if(Application.platform==RuntimePlatform.IPhonePlayer)
        {
            PlayerPrefs.DeleteKey("icon");
        }
        if(name==senceName.AR)
        {
            // A never-saved key reads as 0, meaning a first visit; storing 1 afterwards hides help
            // on later starts.
            firstAr = PlayerPrefs.GetInt("firstAr");
            if (firstAr == 0)
            {
                help.SetActive(true);
            }
            else
                help.SetActive(false);
            PlayerPrefs.SetInt("firstAr", 1);
        }
        else if (name == senceName.ModelView)
        {
            firstView = PlayerPrefs.GetInt("firstView");
            if (firstView == 0)
            {
                help.SetActive(true);
            }
            else
                help.SetActive(false);
            PlayerPrefs.SetInt("firstView", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
