/*
 * Reports through isEmpty whether no enemy from the GameManager's enemies array stands within
 * minDisToOtherEnemy of this point. It also runs a countdown of clockLimit seconds while
 * isSpawning is set.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour 
{
	public bool isEmpty;
	public bool isEnemPresent;
	public bool isSpawning;
	public int minDisToOtherEnemy = 12;
	public float spawntime;
	public float clockLimit = 10.0f;
	
	private GameObject[] enemies;
	private GameManager GMScript;
	private GameObject GM;
	
	// Use this for initialization
	void Start () 
	{
		GM = GameObject.FindGameObjectWithTag("Game Manager");
		GMScript = GM.GetComponent<GameManager>();
		enemies = GMScript.enemies;
		renderer.enabled = true;
		isEmpty = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		enemies = GMScript.enemies;
		// The scan stops at the first enemy closer than minDisToOtherEnemy. Null entries are
		// skipped, so an array with no live enemies leaves isEnemPresent at its previous value.
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i])
			{
				if (Vector3.Distance(transform.position, enemies[i].transform.position) >= minDisToOtherEnemy) 
				{
					isEnemPresent = false;
				}
				else
				{
					isEnemPresent = true;
					i = enemies.Length;
				}
			}
		}
		
		if (!isEnemPresent) 
		{
			isEmpty = true;
		}
		else
		{
			isEmpty = false;
		}
		
		if(isSpawning && spawntime <= 0) 
		{
			renderer.enabled = true;
			spawntime = clockLimit;	
		}
		else if(isSpawning && spawntime > 0 ) 
		{
			spawntime -= Time.deltaTime;
		}
		else if(spawntime <= 0)
		{
			isSpawning = false;
			renderer.enabled = true;
			spawntime = 0;
		}
	}
}
