// Stand-in for the IRDS racing package, which can't be had here: the car's input with a plain straight-line drive
// in place of its physics, the drivetrain's settings, the race camera's list of cars and views, and the control settings.
using System.Collections.Generic;
using UnityEngine;

public class IRDSCarControllInput : MonoBehaviour
{
	public bool startEngine;
	public bool activateNitro;
	public float topSpeedLimit;
	// Each input holds for the frame it is given in: the next Update uses it, then drops it.
	public float throttle, brake, steer;

	public void setThrottleInput(float value) => throttle = value;
	public void setBrakeInput(float value) => brake = value;
	public void setSteerInput(float value) => steer = value;
	public float GetTopSpeed() => topSpeedLimit;

	// Throttle speeds the car up along z and brake slows it, at 10 m/s², between 0 and topSpeedLimit (km/h).
	void Update()
	{
		Rigidbody body = rigidbody;
		if (startEngine)
		{
			body.velocity = new Vector3(0, 0, Mathf.Clamp(body.velocity.z + (throttle - brake) * 10 * Time.deltaTime, 0, topSpeedLimit / 3.6f));
		}
		transform.position = transform.position + body.velocity * Time.deltaTime;
		throttle = brake = steer = 0;
	}
}

public class IRDSDrivetrain : MonoBehaviour
{
	public float finalDriveRatio;
	public float engineStartingTime;
	public float nitroBoostDurability;

	public void SetFinalDriveRatio(float ratio) => finalDriveRatio = ratio;
}

public class IRDSCarCamera : MonoBehaviour
{
	public List<IRDSCarControllInput> cars = new List<IRDSCarControllInput>();
	public string view;
	public IRDSCarControllInput target;

	public void AddOpponent(IRDSCarControllInput car) => cars.Add(car);
	public void RemoveOpponent(IRDSCarControllInput car) => cars.Remove(car);
	public void changeView(string name) => view = name;
	public void changeTarget() => target = cars[(cars.IndexOf(target) + 1) % cars.Count];
}

public class IRDSLevelLoadVariables : MonoBehaviour
{
	public IRDSControlAsigment controlAsigments = new IRDSControlAsigment();
	public bool overrideNitroInputPlayer;
}

// The level's control settings; the car's IRDSPlayerControls holds the same ones.
public class IRDSControlAsigment : MonoBehaviour
{
	public string steeringAxis, throttleAxis, brakeAxis, clutchAxis;
	public string shiftUpButton, shiftDownButton, handbrakeButton, startEngineButton, nitroButton, activateSirenButton;
	public string activateSirenKey, nitroKey, throttleKey, altThrottleKey, brakesKey, leftKey, rightKey, handbrakeKey, shiftUpKey, shiftDownKey, clutchKey, startEngineKey;
	public bool brakeRawInput, steerRawInput, throttleRawInput, clutchRawInput;
	public float steerCorrectionFactor, steerReleaseTime, steerTime, veloSteerReleaseTime, veloSteerTime;
	public float throttleReleaseTime, throttleTime, throttleTimeTraction, throttleReleaseTimeTraction, clutchTime, clutchReleaseTime;
	public int controlType, mobileControlSelected;
	public bool mobileControls, gearShifterButtons, useGearShifter;
}

public class IRDSPlayerControls : IRDSControlAsigment
{
	public void SetSteerCorrectionFactor(float value) => steerCorrectionFactor = value;
	public void SetSteerReleaseTime(float value) => steerReleaseTime = value;
	public void SetSteerTime(float value) => steerTime = value;
	public void SetVeloSteerReleaseTime(float value) => veloSteerReleaseTime = value;
	public void SetVeloSteerTime(float value) => veloSteerTime = value;
	public void SetThrottleReleaseTime(float value) => throttleReleaseTime = value;
	public void SetThrottleTime(float value) => throttleTime = value;
	public void SetThrottleTimeTraction(float value) => throttleTimeTraction = value;
	public void SetThrottleReleaseTimeTraction(float value) => throttleReleaseTimeTraction = value;
}
