using UnityEngine;
public class ClosePrompt : MonoBehaviour
{
  
    // Use this for initialization
	void Start ()
	{
	    
	}
	
	// Update is called once per frame
	void Update ()
	{
	  
	}

    /// <summary>
    /// A click only writes a log message and closes nothing itself.
    /// </summary>
    void OnClick()
    {
        Debug.Log("close!!!!!!!!!!!!!!!!!!!!!!!!!!!");
    }
}
