/*
 * Moves m_obj each frame to where a ray from the mouse position through m_arcamera hits a
 * collider.
 */
using UnityEngine;

public class test : MonoBehaviour {
	public Camera m_arcamera;
	public GameObject m_obj;
	private float downx;
	// Use this for initialization
	void Start () {
		
	}
	void Update () {
		if (m_arcamera != null) {
			Debug.Log(Input.mousePosition);
			Ray ray = m_arcamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit))
			{
				// The hit point is turned into camera-local coordinates and assigned as m_obj's
				// local position.
				Vector3 hitPoint = m_arcamera.transform.InverseTransformPoint(hit.point);
				Debug.Log("本身坐标"+hitPoint);
				m_obj.transform.localPosition = hitPoint;
			}
		}
	}
}
