using UnityEngine;

// On each spawn tagged STR: poses a bot there.
public class PoseCar : MonoBehaviour
{
	public GameObject bot;

	public void PoseBot()
	{
		Instantiate(bot, transform.position, transform.rotation);
	}
}
