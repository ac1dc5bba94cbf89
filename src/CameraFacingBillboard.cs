/*
 * Each frame, turns this object so its forward and up match the assigned camera's; it does nothing
 * while no camera is set.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public Camera m_Camera;
	
	void Update()
	{
		if ( m_Camera != null )
        {
		    transform.LookAt( transform.position + m_Camera.transform.rotation * Vector3.forward ,
                              m_Camera.transform.rotation * Vector3.up                              );
        }
	}
}
