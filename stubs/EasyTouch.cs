// Stand-in for EasyTouch: not EasyTouch. The host raises a swipe through Swipe; scripts listen on On_Swipe.
using UnityEngine;

public class Gesture
{
	public Vector2 swipeVector;
}

public static class EasyTouch
{
	public delegate void SwipeHandler(Gesture gesture);
	public static event SwipeHandler On_Swipe;

	public static void Swipe(Vector2 vector)
	{
		if (On_Swipe != null) On_Swipe(new Gesture { swipeVector = vector });
	}
}
