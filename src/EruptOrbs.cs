/*
 * Scatters pooled health and juice orbs from this object's position one at a time, then returns
 * them to the pool and destroys itself. LoadOrbs takes inactive orbs from the GameManager's lists
 * and sets startErupt. Update then launches one orb per timeToErupt seconds and, once the list is
 * used up, switches to startLife, counting lifeSpan down before deactivating every orb it took.
 * LoadOrbs needs Start to have run first, since the list is made there.
 */
using UnityEngine;
using System.Collections.Generic;

public class EruptOrbs : MonoBehaviour {

	public int numberOfHealthErupts;
	public int numberOfJuiceErupts;

	private List<GameObject> orbsToErupt;
	private int currentOrb;

	public float timeToErupt;
	private float eruptReset;

	private bool startErupt;
	private bool eruptLoaded;

	public float maxForce;

	private float lifeReset;
	public float lifeSpan = 5;
	public bool startLife;

	private GameObject gameManager;

	void Start () 
	{
		lifeReset = lifeSpan;
		orbsToErupt = new List<GameObject>();
		gameManager = GameObject.FindGameObjectWithTag("Game Manager");
		eruptReset = timeToErupt;
	}
	
	void Update () 
	{
		if (startErupt)
		{

			// The timer is checked before any launch, so the first orb waits a full timeToErupt
			// and each later orb waits again after the previous launch.
			if (timeToErupt <= 0)
			{
				if (currentOrb < orbsToErupt.Count)
				{
					GameObject orb = orbsToErupt[currentOrb];
					orb.SetActive(true);
					// Enumerating a Transform visits its direct children only.
					foreach(Transform t in orb.GetComponent<Transform>())
					{
						t.gameObject.SetActive(true);
					}
					orb.transform.position = transform.position;
					float randomX = Random.Range(-1f,1f);
					float randomY = 1f;
					float randomZ = Random.Range(-1f,1f);
					Vector3 vec = new Vector3(randomX,randomY,randomZ);
					// Clearing velocity drops motion left from an earlier use, so every orb gets
					// the same kind of push: x and z up to maxForce either way, y always maxForce.
					orb.rigidbody.velocity = Vector3.zero;
					orb.rigidbody.AddForce(vec * maxForce);
					currentOrb++;
					timeToErupt = eruptReset;
				}
				else 
				{
					startErupt = false;
					startLife = true;
					timeToErupt = eruptReset;
				}
			}
			else
			{
				timeToErupt -= Time.deltaTime;
			}
		}
		else if (startLife)
		{
			lifeSpan -= Time.deltaTime;

			if (lifeSpan <= 0)
			{
				for (int i = 0, count = orbsToErupt.Count; i < count; ++i)
				{
					orbsToErupt[i].particleSystem.Clear();
					// Deactivated orbs count as free again, since LoadOrbs only takes inactive
					// ones.
					orbsToErupt[i].SetActive(false);
				}
				orbsToErupt.Clear();
				lifeSpan = lifeReset;
				startLife = false;
				Destroy (this.gameObject);
			}
		}
	}

	//Call to get orbs
	public void LoadOrbs()
	{
		// A nonempty list means an eruption is already loaded, so repeat calls do nothing.
		if (orbsToErupt.Count == 0)
		{
			GameManager gM = gameManager.GetComponent<GameManager>();
			int orbCounter = 0;
			int healthCount = gM.numberOfHealthOrbs;
			List<GameObject> healthList = gM.healthOrbs;
			orbsToErupt = new List<GameObject>(numberOfHealthErupts + numberOfJuiceErupts);
			for(int i = 0; i < healthCount && orbCounter < numberOfHealthErupts; ++i)
			{
				if (healthList[i].activeSelf == false)
				{
					orbsToErupt.Add(healthList[i]);
					orbCounter++;
					//Can't grab more orbs
					if (orbCounter == numberOfHealthErupts) 
					{
						break;
					}
				}
			}
			int count = 0;
			int juiceCount = gM.numberOfJuiceOrbs;
			List<GameObject> juiceList = gM.juiceOrbs;
			for(int i = 0; i < juiceCount && count < numberOfJuiceErupts; ++i)
			{
				if (juiceList[i].activeSelf == false)
				{
					orbsToErupt.Add(juiceList[i]);
					count++;
					//Can't grab more orbs
					if (count == numberOfJuiceErupts)
					{
						break;
					}
				}
			}
			if (orbsToErupt.Count > 0)
			{
				startErupt = true;
				currentOrb = 0;
			}
			else
			{
				// With no free orbs, startLife also stays false, so Update never destroys this
				// object.
				Debug.Log("no orbs available in pool");
				startErupt = false;
			}
		}
	}
}
