// Stand-in for EasyTouch: the touch-start event with its gesture. The host raises a touch.
using UnityEngine;

public class Gesture
{
	public GameObject pickObject;
	public Vector2 position;
}

public class EasyTouch
{
	public delegate void TouchStartHandler(Gesture gesture);
	public static event TouchStartHandler On_TouchStart;

	public static void Touch(Gesture gesture) => On_TouchStart?.Invoke(gesture);
	internal static void Reset() => On_TouchStart = null;
}
