/*
 * Runs one timed driving level as a Unity component that other scripts reach through the static
 * me. Start shows a short countdown, ticks time down once a second through tt, and later starts
 * finish. finish turns the remaining time into a score, stores it in GameManager.me, advances the
 * level and enables touch navigation. instancecar spawns or replaces the player's car, registers
 * it with the camera, copies the shared LevelLoad control settings onto it and then applies the
 * upgrade stats through ready_to_boost and boostcar. Button and joystick handlers set flags that
 * LateUpdate turns into throttle, brake and steer input every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// LateUpdate multiplies the rigidbody speed in metres per second by this, so 20 m/s shows as
	/// Floor(44.74) = 44mph.
	/// </summary>
	private const float MpsToMph = 2.237f;
	public bool controlPc;
	public AudioSource son;
	public ParticleSystem parcoeur;
	public ParticleSystem paretoile;
	public ParticleSystem pardolar;
	public IRDSCarCamera campos;
	/// <summary>
	/// View names cycled by ChangeCam through incam; instancecar always starts at entry 0, so an
	/// empty array makes that call throw.
	/// </summary>
	public string[] TheCamera;
	public int incam;
	public GameObject[] StartPoint;
	public AudioSource ImpactSound;
	public AudioSource SwooshSound;
	public GameObject[] target;
	public Transform anticheat;
	public GameObject[] voiture;
	public int ArkCollected;
	public int score;
	public int AirTimeBonus;
	public int TotalAirTime;
	public int drift;
	private float airstart;
	public GameObject[] playerspawn;
	public GameObject[] targetspawn;
	public GameObject endobj;
	public GameObject Fleche;
	public flechelook fleche;
	public GameObject targetobj;
	public GameObject menu_fin;
	public GameObject car;
	public bool record;
	/// <summary>
	/// Remaining seconds; tt lowers it by one each second with no lower bound, and finish
	/// multiplies it into the score.
	/// </summary>
	public int time = 60;
	public int countDownTime = 4;
	public EasyFontTextMesh txt_info;
	public EasyFontTextMesh txt_score;
	public EasyFontTextMesh txt_speed;
	public IRDSCarControllInput input;
	public IRDSLevelLoadVariables levelirds;
	public GameObject MobileControls;
	public GameObject checkdrift;
	public GameObject player;
	public GameObject pos_out;
	public bool is_on;
	public GameObject Control_player;
	public GameObject Control_car;
	public GameObject Control_enter;
	public Camera cam_player;
	public Camera cam_car;
	public ParticleSystem Particule;
	public bool ontime;
	public bool auto_finish;
	public GameObject menu_game;
	public GameObject menu_end;
	public EasyFontTextMesh txt_fin_score;
	public EasyFontTextMesh txt_fin_best;
	public EasyFontTextMesh txt_fin_good_game;
	/// <summary>
	/// Set at the end of finish; On_TouchStart ignores every touch until it is true.
	/// </summary>
	public bool menu_active;
	/// <summary>
	/// Makes the body of finish run at most once per level load.
	/// </summary>
	public bool end;
	private float minairtime = 0.5f;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public bool boost;
	public Vector2 move_player;
	public Vector2 move_cam;
	public bool ready;
	public float lerp;
	public float correction;
	public Transform point_gravity;
	public float last_time_ground;
	public bool map2D;
	public GameObject[] twaypoints;
	public Vector3 CarStartHere;
	
	/// <summary>
	/// Handle to the most recently awakened instance, published in Awake so other scripts can reach
	/// the level before any Start runs.
	/// </summary>
	public static LevelManager me {get; private set;}

	void Awake()
	{
		me = this;
	}
	
	/// <summary>
	/// Replaces any score gathered through obstacle with time times a random multiplier. It then
	/// keeps the best per level, adds the score to money, saves and advances the level. The ad and
	/// menu_active follow after one-second pauses.
	/// </summary>
	IEnumerator finish()
	{
		if(!end)
		{
			end = true;
			boost = false;
			// Integer Random.Range excludes its upper bound, so the multiplier is 70 to 129; with
			// 5 seconds left the score lies between 350 and 645.
			score = time * Random.Range(70,130);
			menu_game.SetActive(false);
			yield return new WaitForSeconds(1);
			menu_end.SetActive(true);
			// Captured before the increment below so the Best text shows the level just played,
			// not the next one.
			int inlevel = GameManager.me.inlevel;
			if(score>GameManager.me.lvl[GameManager.me.inlevel])
			{
				GameManager.me.lvl[GameManager.me.inlevel]=score;
			}
			// The whole score is added to money whether or not it beat the stored best.
			GameManager.me.money=GameManager.me.money +score;
			GameManager.me.saveProgress();
			txt_fin_score.Text="Score: "+score.ToString();
			txt_fin_best.Text="Best: "+GameManager.me.lvl[inlevel].ToString();
			// Keeps inlevel at most 90.
			if(GameManager.me.inlevel<90)
			{
				GameManager.me.inlevel++;
			}
			yield return new WaitForSeconds(1);
			// The interstitial was requested in Start, so it has had the whole level to load.
			SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
			yield return new WaitForSeconds(1);
			menu_active=true;
		}
	}

	/// <summary>
	/// Switches the shared LevelLoad control scheme to 3, hides the on-screen mobile controls and
	/// pushes the settings onto the current car, then saves. The car must already exist.
	/// </summary>
	public void enter_in_boost(GameObject obj)
	{
		IRDSPlayerControls playercontrols = car.GetComponent<IRDSPlayerControls>();
		// This local hides the levelirds field, which instancecar sets for obstacle and stopnitro.
		IRDSLevelLoadVariables levelirds = GameObject.Find("LevelLoad").GetComponent<IRDSLevelLoadVariables>();
		IRDSControlAsigment controlAsigments = levelirds.controlAsigments;
		// Written before the copy below so PlayerControlsAsigment hands scheme 3 to the car.
		levelirds.controlAsigments.mobileControlSelected=3;
		if(MobileControls==null)
		{
			MobileControls = GameObject.Find("MobileControls");
		}
		if(MobileControls!=null)
		{
			MobileControls.SetActive(false);
		}
		PlayerControlsAsigment(ref playercontrols,controlAsigments);
		GameManager.me.saveProgress();
	}
	

	/// <summary>
	/// Selects control scheme 0, copies it onto the current car and then applies the upgrade stats;
	/// instancecar calls it for each new car.
	/// </summary>
	public void ready_to_boost()
	{
		if(MobileControls!=null)
		{
			MobileControls.SetActive(false);
		}
		IRDSPlayerControls playercontrols = car.GetComponent<IRDSPlayerControls>();
		IRDSLevelLoadVariables levelirds = GameObject.Find("LevelLoad").GetComponent<IRDSLevelLoadVariables>();
		IRDSControlAsigment controlAsigments = levelirds.controlAsigments;
		levelirds.controlAsigments.mobileControlSelected=0;
		PlayerControlsAsigment(ref playercontrols,controlAsigments);
		boostcar();
	}
	
	/// <summary>
	/// Maps the selected car's atk, level and nitro upgrades (0 to 8) onto its drivetrain, then
	/// sets the top speed limit from all four stats. A value outside 0 to 8 leaves that drivetrain
	/// setting as it was. Higher atk lowers the final drive ratio, from 4 at 0 to 2.2 at 8.
	/// </summary>
	public void boostcar()
	{
		IRDSCarControllInput carcontroll = car.GetComponent<IRDSCarControllInput>();
		IRDSDrivetrain drivetrain = car.GetComponent<IRDSDrivetrain>();
		Debug.Log("Speed "+carcontroll.GetTopSpeed());
		if(GameManager.me.car[GameManager.me.incar].atk==0)
		{
			drivetrain.SetFinalDriveRatio(4f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==1)
		{
			drivetrain.SetFinalDriveRatio(3.8f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==2)
		{
			drivetrain.SetFinalDriveRatio(3.6f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==3)
		{
			drivetrain.SetFinalDriveRatio(3.2f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==4)
		{
			drivetrain.SetFinalDriveRatio(3f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==5)
		{
			drivetrain.SetFinalDriveRatio(2.8f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==6)
		{
			drivetrain.SetFinalDriveRatio(2.6f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==7)
		{
			drivetrain.SetFinalDriveRatio(2.4f);
		}
		else if(GameManager.me.car[GameManager.me.incar].atk==8)
		{
			drivetrain.SetFinalDriveRatio(2.2f);
		}
		// Levels 2 to 8 all give the same 0.2 starting time; only levels 0 and 1 differ.
		if(GameManager.me.car[GameManager.me.incar].level==0)
		{
			drivetrain.engineStartingTime = 0.4f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==1)
		{
			drivetrain.engineStartingTime = 0.3f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==2)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==3)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==4)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==5)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==6)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==7)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].level==8)
		{
			drivetrain.engineStartingTime = 0.2f;
		}
		// Nitro 0 keeps the drivetrain's own durability; 1 to 8 set it to that many units.
		if(GameManager.me.car[GameManager.me.incar].nitro==0)
		{
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==1)
		{
			drivetrain.nitroBoostDurability=1f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==2)
		{
			drivetrain.nitroBoostDurability=2f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==3)
		{
			drivetrain.nitroBoostDurability=3f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==4)
		{
			drivetrain.nitroBoostDurability=4f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==5)
		{
			drivetrain.nitroBoostDurability=5f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==6)
		{
			drivetrain.nitroBoostDurability=6f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==7)
		{
			drivetrain.nitroBoostDurability=7f;
		}
		else if(GameManager.me.car[GameManager.me.incar].nitro==8)
		{
			drivetrain.nitroBoostDurability=8f;
		}
		
		// Only def is divided. For atk 2, nitro 1, level 3 and def 7 the limit is 50 + 2 + 1 + 3 +
		// 2 = 58.
		carcontroll.topSpeedLimit = 50 + (GameManager.me.car[GameManager.me.incar].atk + GameManager.me.car[GameManager.me.incar].nitro +GameManager.me.car[GameManager.me.incar].level+ GameManager.me.car[GameManager.me.incar].def/3.5f );
		
		Debug.Log("Speed "+carcontroll.GetTopSpeed());
		// This logged sum uses the full def, so it differs from the limit set above.
		Debug.Log("speed"+(GameManager.me.car[GameManager.me.incar].atk + GameManager.me.car[GameManager.me.incar].nitro +GameManager.me.car[GameManager.me.incar].level+ GameManager.me.car[GameManager.me.incar].def).ToString());
	}
	
	/// <summary>
	/// Each hit adds 100 points, plays the impact sound and emits 10 particles. It then forces
	/// nitro on through the LevelLoad override, which needs the levelirds field that instancecar
	/// sets.
	/// </summary>
	public void obstacle(GameObject obj)
	{
		score=score +100;
		if(ImpactSound!=null)
		{
			ImpactSound.Play();
		}
		pardolar.Emit(10);
		IRDSCarControllInput drive = car.GetComponent<IRDSCarControllInput>();
		levelirds.overrideNitroInputPlayer=true;
		drive.activateNitro=true;
		// Stopping and restarting by name resets the three-second timer, so repeated hits keep
		// nitro on until three seconds after the last one.
		StopCoroutine("stopnitro");
		StartCoroutine("stopnitro");
	}


	/// <summary>
	/// After three seconds, turns nitro off and hands the nitro input back to the player.
	/// </summary>
	IEnumerator stopnitro()
	{
		yield return new WaitForSeconds(3);
		IRDSCarControllInput drive = car.GetComponent<IRDSCarControllInput>();
		drive.activateNitro=false;
		levelirds.overrideNitroInputPlayer=false;
	}
	
	/// <summary>
	/// On the first call the car spawns at a random PitEntrance; zero tagged objects makes the
	/// index throw. Later calls destroy the old car and spawn the new one at the same position and
	/// rotation.
	/// </summary>
	public void instancecar()
	{
		GameObject voiture = GameManager.me.car[GameManager.me.incar].iam;
		if(car==null)
		{
			GameObject[] pits = GameObject.FindGameObjectsWithTag("PitEntrance");
			GameObject pit = pits[UnityEngine.Random.Range(0,pits.Length)];
			car = Instantiate(voiture,pit.transform.position,pit.transform.rotation) as GameObject;
		}
		else if (car!=null)
		{
			Vector3 pos = car.transform.position;
			Quaternion rotation = car.transform.rotation;
			// This branch uses campos as left by an earlier call, because campos is only
			// reassigned further down.
			campos.RemoveOpponent(car.GetComponent<IRDSCarControllInput>());
			Destroy(car);
			car = Instantiate(voiture,pos,rotation) as GameObject;
		}
		car.name="car";
		input=car.GetComponent<IRDSCarControllInput>();
		input.startEngine=true;
		campos = Camera.main.gameObject.GetComponent<IRDSCarCamera>();
		if(MobileControls==null)
		{
			MobileControls = GameObject.Find("MobileControls");
		}
		if(car.GetComponent<IRDSCarControllInput>()!=null)
		{
			campos.AddOpponent(car.GetComponent<IRDSCarControllInput>());
		}
		campos.changeView(TheCamera[0]);
		campos.changeTarget();
		IRDSPlayerControls playercontrols = car.GetComponent<IRDSPlayerControls>();
		// Sets the field that obstacle and stopnitro use.
		levelirds = GameObject.Find("LevelLoad").GetComponent<IRDSLevelLoadVariables>();
		IRDSControlAsigment controlAsigments = levelirds.controlAsigments;
		if(!Application.isEditor)
		{
			levelirds.controlAsigments.mobileControlSelected=0;
		}
		PlayerControlsAsigment(ref playercontrols,controlAsigments);
		// Must follow every spawn, since the drivetrain and input belong to the newly instantiated
		// object.
		ready_to_boost();
	}

	/// <summary>
	/// Once the end menu is active, a touch on the left half loads the Menu scene and one on the
	/// right half reloads the current level. Screen.width / 2 is integer division, so on a
	/// 1080-wide screen a touch at exactly x 540 matches neither branch.
	/// </summary>
	void On_TouchStart(Gesture gesture) 
	{
		if(menu_active)
		{
			if(Screen.width / 2 > gesture.position.x)
			{
				if(menu_active)
				{
					txt_fin_good_game.Text="Loading";
					Application.LoadLevel("Menu");
				}
			}
			else if(Screen.width / 2 < gesture.position.x)
			{
				if(menu_active)
				{
					txt_fin_good_game.Text="Loading";
					Application.LoadLevel(Application.loadedLevelName);
				}
			}
		}
	}

	void On_ButtonDown(string buttonName) 
	{
		
	}

	/// <summary>
	/// Flags stay set while a button is held and are cleared in On_ButtonUp. Boost also turns the
	/// particle emission and sound on, and On_ButtonUp turns them off again.
	/// </summary>
	void On_ButtonPress(string buttonName) 
	{
		if(buttonName == "boost")
		{
			boost = true;
			Particule.emissionRate=250f;
			son.volume=1f;
		}
		else if(buttonName == "up")
		{
			up = true;
		}
		else if(buttonName == "down")
		{
			down = true;
		}
		else if(buttonName == "left")
		{
			left = true;
		}
		else if(buttonName == "right")
		{
			right = true;
		}
	}

	void On_ButtonUp(string buttonName) 
	{
		if(buttonName == "boost")
		{
			boost = false;
			Particule.emissionRate=0;
			son.volume=0f;
		}
		else if(buttonName == "up")
		{
			up = false;
		}
		else if(buttonName == "down")
		{
			down = false;
		}
		else if(buttonName == "left")
		{
			left = false;
		}
		else if(buttonName == "right")
		{
			right = false;
		}
	}

	/// <summary>
	/// Zeroes the stored axis when a stick is released, so the last deflection does not stay in
	/// move_player or move_cam.
	/// </summary>
	void On_JoystickMoveEnd(MovingJoystick move) 
	{
		if(move.joystickName == "Move")
		{
			move_player = new Vector2(0,0);
		}
		else if(move.joystickName == "Look")
		{
			move_cam = new Vector2(0,0);
		}
	}

	void On_JoystickMove(MovingJoystick move) 
	{
		if(move.joystickName == "Move")
		{
			move_player = move.joystickAxis;
		}
		else if(move.joystickName == "Look")
		{
			move_cam = move.joystickAxis;
		}
	}

	// Use this for initialization
	IEnumerator Start () 
	{	
		// Loaded here so finish can show it at the end of the level.
		SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
		endobj = Resources.Load("end") as GameObject;
		foreach(GameObject o in targetspawn)
		{
			o.SetActive(false);
		}
		txt_info.Text="Loading";
		yield return new WaitForSeconds(1);
		txt_info.Text="GO GO GO";
		yield return new WaitForSeconds(1);
		txt_info.Text="";
		// The first tick comes one second after this call. finish starts about 56 seconds later,
		// after roughly 55 ticks, so with the default 60 time is near 5 by then.
		InvokeRepeating("tt",1f,1f);
		yield return new WaitForSeconds(1);
		yield return new WaitForSeconds(55f);
		StartCoroutine("finish");
	}

	void tt()
	{
		time--;
	}
	
	/// <summary>
	/// Spaces its steps 0.1 seconds apart: it spawns the car, sets ready, then calls PoseBot five
	/// times on STR objects picked at random. The same object can be picked more than once, and a
	/// scene with no STR objects makes the index throw.
	/// </summary>
	public IEnumerator new_ready()
	{
		yield return new WaitForSeconds(0.1f);
		instancecar();
		yield return new WaitForSeconds(0.1f);
		ready=true;
		yield return new WaitForSeconds(0.1f);
		GameObject[] str = GameObject.FindGameObjectsWithTag("STR");
		yield return new WaitForSeconds(0.1f);
		str[Random.Range(0,str.Length)].GetComponent<PoseCar>().PoseBot();
		yield return new WaitForSeconds(0.1f);
		str[Random.Range(0,str.Length)].GetComponent<PoseCar>().PoseBot();
		yield return new WaitForSeconds(0.1f);
		str[Random.Range(0,str.Length)].GetComponent<PoseCar>().PoseBot();
		yield return new WaitForSeconds(0.1f);
		str[Random.Range(0,str.Length)].GetComponent<PoseCar>().PoseBot();
		yield return new WaitForSeconds(0.1f);
		str[Random.Range(0,str.Length)].GetComponent<PoseCar>().PoseBot();
	}
	
	/// <summary>
	/// Uses input from instancecar, so it needs a spawned car. Restarts the engine, hides the
	/// mobile controls and resets score to 0.
	/// </summary>
	public void btfin()
	{
		menu_fin.SetActive(false);
		pardolar.Play();
		input.startEngine=true;
		if(MobileControls==null)
		{
			MobileControls = GameObject.Find("MobileControls");
		}
		if(MobileControls!=null)
		{
			MobileControls.SetActive(false);
		}
		score=0;
	}

	/// <summary>
	/// Held flags are sent to the car every frame; a cleared flag sends nothing. With left and
	/// right both held, right's call comes last and wins, giving steer 1.
	/// </summary>
	void LateUpdate()
	{
		if(input !=null)
		{
			if(up)
			{
				input.setThrottleInput(1);
			}
			else
			{
			}
			if(down)
			{
				input.setBrakeInput(1);
			}
			else
			{
			}

			if(left)
			{
				input.setSteerInput(-1);
			}
			else
			{
			}
			if(right)
			{
				input.setSteerInput(1);
			}
			else
			{
			}
		}
		
		if(car!=null)
		{
			txt_score.Text=score.ToString();
			// Speed is floored and clamped to 0 to 999 before display.
			txt_speed.Text=Mathf.Clamp(Mathf.Floor(car.rigidbody.velocity.magnitude*MpsToMph),0,999).ToString() +"mph";
		}
		if(Application.loadedLevelName!="Menu")
		{
			if(Input.GetKeyDown("escape"))
			{
			}
		}
	}

	/// <summary>
	/// Puts the car 1 unit above the ground under the nearest STR object, aligned to the ground
	/// normal, with velocity and spin cleared. If the downward ray hits nothing, the car is left
	/// untouched.
	/// </summary>
	public void Restart()
	{
		RaycastHit hit;
		GameObject closest = proche(car);
		if (Physics.Raycast (closest.transform.position, -Vector3.up, out hit))
		{
			car.rigidbody.velocity=Vector3.zero;
			car.rigidbody.angularVelocity=Vector3.zero;
			Vector3 newpos = hit.point;
			newpos.y=newpos.y +1;
			car.transform.position= newpos;
			car.transform.rotation = Quaternion.FromToRotation(Vector3.up, hit.normal);	
		}
	}
	
	/// <summary>
	/// Compares squared distances, which order the candidates the same way as true distances
	/// without square roots. With no STR objects the loop is skipped and the argument itself comes
	/// back.
	/// </summary>
	GameObject proche(GameObject closest)
	{
		twaypoints = GameObject.FindGameObjectsWithTag("STR");
		float distance = Mathf.Infinity;
		Vector3 position = closest.transform.position;
		foreach(GameObject o in twaypoints)
		{
			Vector3 diff = o.transform.position - position;
			float curDistance = diff.sqrMagnitude;
			if(curDistance < distance)
			{
				closest = o;
				distance = curDistance;
			}
		}
		return closest;
	}
	
	/// <summary>
	/// Wraps back to the first view; with three names incam goes 0, 1, 2, 0.
	/// </summary>
	public void ChangeCam()
	{
		incam++;
		if(incam>=TheCamera.Length)
		{
			incam=0;
		}
		campos.changeView(TheCamera[incam]);
		campos.changeTarget();
	}
	
	/// <summary>
	/// Copies the shared LevelLoad control assignments onto the car's player controls, mixing field
	/// writes with setter calls for the timing values. mobileControlSelected is copied too, so any
	/// scheme change must be made on controlAsigments before this runs.
	/// </summary>
	private void PlayerControlsAsigment(ref IRDSPlayerControls playercontrols, IRDSControlAsigment controlAsigments)
	{
		playercontrols.steeringAxis=controlAsigments.steeringAxis;
		playercontrols.throttleAxis=controlAsigments.throttleAxis;
		playercontrols.brakeAxis=controlAsigments.brakeAxis;
		playercontrols.shiftUpButton=controlAsigments.shiftUpButton;
		playercontrols.shiftDownButton=controlAsigments.shiftDownButton;
		playercontrols.handbrakeButton=controlAsigments.handbrakeButton;
		playercontrols.clutchAxis=controlAsigments.clutchAxis;
		playercontrols.startEngineButton=controlAsigments.startEngineButton;
		playercontrols.nitroButton=controlAsigments.nitroButton;
		playercontrols.activateSirenButton=controlAsigments.activateSirenButton;
		playercontrols.activateSirenKey=controlAsigments.activateSirenKey;
		playercontrols.nitroKey=controlAsigments.nitroKey;
		playercontrols.throttleKey=controlAsigments.throttleKey;
		playercontrols.altThrottleKey=controlAsigments.altThrottleKey;
		playercontrols.brakesKey=controlAsigments.brakesKey;
		playercontrols.leftKey=controlAsigments.leftKey;
		playercontrols.rightKey=controlAsigments.rightKey;
		playercontrols.handbrakeKey=controlAsigments.handbrakeKey;
		playercontrols.shiftUpKey=controlAsigments.shiftUpKey;
		playercontrols.shiftDownKey=controlAsigments.shiftDownKey;
		playercontrols.clutchKey=controlAsigments.clutchKey;
		playercontrols.startEngineKey=controlAsigments.startEngineKey;
		playercontrols.brakeRawInput=controlAsigments.brakeRawInput;
		playercontrols.steerRawInput=controlAsigments.steerRawInput;
		playercontrols.throttleRawInput=controlAsigments.throttleRawInput;
		playercontrols.clutchRawInput=controlAsigments.clutchRawInput;
		playercontrols.SetSteerCorrectionFactor(controlAsigments.steerCorrectionFactor);
		playercontrols.SetSteerReleaseTime(controlAsigments.steerReleaseTime);
		playercontrols.SetSteerTime(controlAsigments.steerTime);
		playercontrols.SetVeloSteerReleaseTime(controlAsigments.veloSteerReleaseTime);
		playercontrols.SetVeloSteerTime(controlAsigments.veloSteerTime);
		playercontrols.SetThrottleReleaseTime(controlAsigments.throttleReleaseTime);
		playercontrols.SetThrottleTime(controlAsigments.throttleTime);
		playercontrols.SetThrottleTimeTraction(controlAsigments.throttleTimeTraction);
		playercontrols.SetThrottleReleaseTimeTraction(controlAsigments.throttleReleaseTimeTraction);
		playercontrols.clutchTime=controlAsigments.clutchTime;
		playercontrols.clutchReleaseTime=controlAsigments.clutchReleaseTime;
		playercontrols.controlType=controlAsigments.controlType;
		playercontrols.mobileControls=controlAsigments.mobileControls;
		playercontrols.mobileControlSelected=controlAsigments.mobileControlSelected;
		playercontrols.gearShifterButtons=controlAsigments.gearShifterButtons;
		playercontrols.useGearShifter=controlAsigments.useGearShifter;
	}
	
	void OnEnable()
	{
		EasyButton.On_ButtonDown += On_ButtonDown;
		EasyButton.On_ButtonPress += On_ButtonPress;
		EasyButton.On_ButtonUp += On_ButtonUp;
	}

	/// <summary>
	/// Removing a handler that is no longer subscribed does nothing in C#, so detaching again in
	/// OnDestroy after OnDisable is harmless.
	/// </summary>
	void OnDisable()
	{
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
	
	void OnDestroy()
	{
		EasyButton.On_ButtonDown -= On_ButtonDown;
		EasyButton.On_ButtonPress -= On_ButtonPress;
		EasyButton.On_ButtonUp -= On_ButtonUp;
	}
}
