/*
 * Each frame copies the followed object's x onto this object and keeps its own y and z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public GameObject followObj;

	void Update () {
		Vector3 new_position = transform.position;
		new_position.x = followObj.transform.position.x;
		transform.position = new_position;
	}
	

}
