using UnityEngine;

/// <summary>
/// Added by Modelmanage to a model in the model viewer: a one-finger drag moves the model.
/// </summary>
public class translateObj : MonoBehaviour {
    public float speed = 0.1f;

    // Update is called once per frame
    void Update () {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Vector2 delta = Input.GetTouch(0).deltaPosition;
            transform.position = transform.position + new Vector3(delta.x, delta.y, 0) * speed;
        }
    }
}
