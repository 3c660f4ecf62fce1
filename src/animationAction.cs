/*
 * Fires the action trigger of an Animator under this object when a single touch's ray from the
 * object named Camera hits a collider tagged animation; Start finds both once and Update raycasts
 * each frame.
 */
using UnityEngine;

public class animationAction : MonoBehaviour {
	private Animator m_animator;
	private Camera m_arcamera;
	private bool m_canTouch = true;
	public float m_setTime = 5f;
	// Use this for initialization
	void Start () {
		// Without an object named Camera, m_arcamera stays null and Update never raycasts.
		GameObject tempobj = GameObject.Find ("Camera");
		if (tempobj != null) {
			m_arcamera = tempobj.GetComponent<Camera>();
		}
		m_animator = this.GetComponentInChildren<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_arcamera != null) {
			if (Input.touchCount == 1) {
				Vector3 showPos = new Vector3(0,0,0);
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					showPos = Input.mousePosition;
				}

				Ray ray = m_arcamera.ScreenPointToRay(showPos);
				RaycastHit hit;
				if(Physics.Raycast(ray,out hit))
				{
					Debug.Log(Input.mousePosition);
					// Only colliders tagged animation set the trigger; other hits are ignored.
					if(hit.collider.gameObject.tag == "animation")
					{
						if (m_animator != null) {
							Debug.Log("*****animation Touched");
							m_animator.SetTrigger("action");
						}
					}
				}
			}
		}
	}

	void ResetTouch()
	{
		m_canTouch = true;
	}
}
