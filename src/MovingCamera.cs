/*
 * Pans its object horizontally on EasyTouch swipes, opposite to the swipe direction, keeping x
 * within startX to endX.
 */
using UnityEngine;

public class MovingCamera : MonoBehaviour {

	public float startX;
	public float endX = 32.84048f;
	
	public float speed = 0.03f;

	void OnEnable () {
		EasyTouch.On_Swipe += On_Swipe;
	}

	void OnDisable () {
		EasyTouch.On_Swipe -= On_Swipe;
	}

	void OnDestroy () {
		EasyTouch.On_Swipe -= On_Swipe;
	}

	void On_Swipe(Gesture gesture){

			float value = gesture.swipeVector.x * speed* -1f;
			float movePos = this.transform.position.x+value;
			
			// Clamps by shrinking the step: at x 1 with startX 0, a swipe x of 100 at speed 0.03
			// gives -3, which is cut to -1 so x lands on 0.
			if(movePos<startX)
				value = startX-this.transform.position.x;
			
			if(movePos>endX)
				value = endX-this.transform.position.x;
			
			this.transform.Translate(value, 0, 0);

	}
}
