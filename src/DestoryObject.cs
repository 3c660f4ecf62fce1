using UnityEngine;
using System.Collections;

public class DestoryObject : MonoBehaviour
{
    public int time;
    // Use this for initialization
    void Start()
    {

        StartCoroutine("DestoryThisObject");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DestoryThisObject()
    {
        // The whole GameObject is destroyed time seconds after Start, counted in whole seconds.
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
