/*
 * Keeps up to three linked objects' colliders as triggers until the GameManager sets killCloud.
 * From then on, each frame it sets the spawner's spawn type, removes its own collider and makes
 * the linked colliders solid. Fifteen seconds later it destroys its own object.
 */
using UnityEngine;

public class StartCloudDelete : MonoBehaviour 
{
	private GameObject gameMan;
	private GameManager gmScript;
	public SpawnType spawnType;
	private bool cloudKilled = false;
	public GameObject obj1, obj2, obj3;
	/// <summary>
	/// Counted down only once killCloud is set and the cloud is marked killed; at 60 frames per
	/// second it reaches 0 after about 900 frames.
	/// </summary>
	private float clock = 15.0f;
	
	// Use this for initialization
	void Start () 
	{
		if(obj1)
		{
			obj1.collider.isTrigger = true;
		}
		if(obj2)
		{
			obj2.collider.isTrigger = true;
		}
		if(obj3)
		{
			obj3.collider.isTrigger = true;
		}
		
		if (!gameMan) 
		{
			gameMan = GameObject.FindGameObjectWithTag("Game Manager");
		}
		if (!gmScript)
		{
			gmScript = gameMan.GetComponent<GameManager>();
		}	
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		
		if (!gameMan) 
		{
			gameMan = GameObject.FindGameObjectWithTag("Game Manager");
		}
		if (!gmScript)
		{
			gmScript = gameMan.GetComponent<GameManager>();
		}	
		
		if(gmScript.killCloud) 
		{
			gmScript.enemySpawnerScript.curSpawnType = spawnType;
			Destroy(gameObject.collider);
			cloudKilled = true;
			if(obj1)
			{
				obj1.collider.isTrigger = false;
			}
			if(obj2)
			{
				obj2.collider.isTrigger = false;
			}
			if(obj3)
			{
				obj3.collider.isTrigger = false;
			}
		}
		
		if(gmScript.killCloud && cloudKilled)
		{
			clock -= Time.deltaTime;
			if(clock <= 0.0f)
			{
				Destroy(gameObject);
			}
		}
	}
}
