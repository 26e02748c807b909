using UnityEngine;

[System.Serializable]
public class Car
{
	public GameObject iam;
	public int atk;
	public int def;
	public int nitro;
	public int level;
}

public class GameManager : MonoBehaviour
{
	public int inlevel;
	// The best score of each level; the level index stops at 90.
	public int[] lvl = new int[91];
	public int money;
	public int incar;
	public Car[] car;

	public static GameManager me {get; private set;}

	void Awake()
	{
		me = this;
		// Progress saved by an earlier level or run.
		money = PlayerPrefs.GetInt("money");
		inlevel = PlayerPrefs.GetInt("inlevel");
		for(int i = 0; i < lvl.Length; i++)
		{
			lvl[i] = PlayerPrefs.GetInt("lvl" + i);
		}
	}

	public void saveProgress()
	{
		PlayerPrefs.SetInt("money", money);
		PlayerPrefs.SetInt("inlevel", inlevel);
		for(int i = 0; i < lvl.Length; i++)
		{
			PlayerPrefs.SetInt("lvl" + i, lvl[i]);
		}
		PlayerPrefs.Save();
	}
}
