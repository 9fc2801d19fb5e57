/*
 * Fades a fire trail piece out over lifeSpan seconds and sets burning on characters that touch it.
 * Update scales the child particle emission by the time left; for example, lifeSpan 2 at timer 1
 * gives half the starting rate. At the end it deactivates the piece, parks it at the GameManager's
 * position and restores full emission for its next use.
 */
using UnityEngine;

public class FireTrail : MonoBehaviour {

	public GameObject burnObjectPrefab;
	public float lifeSpan;
	public int damagePerSecondFire;
	public float burnDuration;

	private GameManager gameManager;
	private ParticleSystem particle;
	private float timer;
	private float totalEmission;
	private float percent;

	void Start () 
	{
		gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		particle = transform.GetComponentInChildren<ParticleSystem>();
		totalEmission = particle.emissionRate;
	}
		
	void Update () 
	{
		percent = timer / lifeSpan;
		particle.emissionRate = (1 - percent) * totalEmission;
		timer += Time.deltaTime;
		if (timer >= lifeSpan)
		{
			timer = 0;
			particle.emissionRate = totalEmission;
			this.gameObject.SetActive(false);
			this.transform.position = gameManager.transform.position;
		}
	}

	void OnTriggerEnter(Collider hit)
	{
		if(hit.tag == "Character")
		{
			Character c = hit.GetComponent<Character>();
			if (c && burnObjectPrefab)
			{
				// The burn object is made a child of the character so that it follows it.
				GameObject fire = Instantiate(burnObjectPrefab) as GameObject;
				Burn b = fire.GetComponent<Burn>();
				b.SetDamage(damagePerSecondFire);
				b.SetLifeSpan(burnDuration);
				b.SetEnemy(hit.gameObject);
				c.ToggleFire(true);
				fire.transform.position = hit.gameObject.transform.position;
				fire.transform.parent = hit.gameObject.transform;
			}
		}
	}
}
