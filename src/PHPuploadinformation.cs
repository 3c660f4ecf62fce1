using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement; //需要载入场景时需要包含的命名空间

using UnityEngine.UI;

/// <summary>
/// Start and Update are empty, so this component changes nothing when attached.
/// </summary>
public class PHPuploadinformation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }




}
