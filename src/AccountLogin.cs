using UnityEngine;

/// <summary>
/// Receives NGUI clicks but takes no action on them.
/// </summary>
public class AccountLogin : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
      
    }
}
