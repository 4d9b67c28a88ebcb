/*
 * Fetches monster 1 on Start and does nothing further with it.
 */
using UnityEngine;

public class TestController : MonoBehaviour {

	void Start () {
		Monster m = Monster.GetMonster(1);


	}
	

}
