// Stand-in for Easy Touch, which can't be had here: on-screen buttons that raise their events from where the host
// says the finger is, and the gesture and joystick data that Easy Touch hands to a receiver with SendMessage.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public static event System.Action<string> On_ButtonDown, On_ButtonPress, On_ButtonUp;
	public string buttonName;
	// Set by the host while a finger is on the button.
	public bool fingerOn;
	bool wasOn;

	void Update()
	{
		if (fingerOn && !wasOn)
		{
			On_ButtonDown?.Invoke(buttonName);
		}
		if (fingerOn)
		{
			On_ButtonPress?.Invoke(buttonName);
		}
		else if (wasOn)
		{
			On_ButtonUp?.Invoke(buttonName);
		}
		wasOn = fingerOn;
	}
}

public class Gesture
{
	public Vector2 position;
}

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
}
