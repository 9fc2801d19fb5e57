/*
 * Runs a pooled bomb. Once it rests on Ground, its fuse runs for explodeTime while its colour
 * shifts from white to red. Explode then hurts and pushes every Character within aoeRadius if the
 * bomb is hostile, shows the explosion effect and hides the renderer. After it has been hidden for
 * deactivateTime, the bomb is reset, deactivated and parked at the Game Manager's position.
 * SetHostile, SetFriendly and SetDamage choose targets and damage, and nothing here clears those
 * flags.
 */
using UnityEngine;

public class ParabolicProjectile : MonoBehaviour {
	public float explosionForce;
	public float explodeTime = 2.0f;
	public float aoeRadius = 5.0f;
	
	private GameManager gameManager;
	private int attackDamage;
	private float triggerTimer;
	private float deactivateTime = 1.5f;
	private bool isFriendly;
	private bool isHostile;
	private bool isGround;
	private Color originalColor;
	private float timer;

	// Use this for initialization
	void Start () 
	{
        gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
		originalColor = renderer.material.color;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The colour is restored each frame and only overridden while the fuse runs; at 1 of 2
		// seconds it sits halfway between white and red.
		renderer.material.color = originalColor;
		if(isGround && renderer.enabled)
		{
			triggerTimer += Time.deltaTime;
			gameObject.renderer.material.color = Color.Lerp(Color.white, Color.red, triggerTimer/explodeTime);
			if(triggerTimer >= explodeTime)
			{
				Explode();
			}
		}
        // A hidden renderer means the bomb has already exploded.
        if (renderer.enabled == false)
        {
            timer += Time.deltaTime;
            if (timer >= deactivateTime)
            {
                timer = 0.0f;
                isGround = false;
                gameObject.SetActive(false);
                renderer.enabled = true;
                transform.FindChild("OnExplodeEFX").gameObject.SetActive(false);
                transform.position = gameManager.transform.position;
            }
        }
	}
	
	void OnCollisionStay(Collision hit)
	{
		if(hit.gameObject.tag == "Ground" && !isGround)
		{
			isGround = true;
		}
	}
	
	private void Explode()
	{
		Collider[] cols = Physics.OverlapSphere(transform.position, aoeRadius);
		foreach (Collider c in cols) 
		{
			if(isHostile)
			{
				if(c.gameObject.tag == "Character")
				{
					Character characterScript = c.GetComponent<Character>();
					if(characterScript != null)
					{
						characterScript.TakeDamage(attackDamage);
						Vector3 direction = c.transform.position - transform.position;
						// The push is horizontal and not normalised, so it grows with distance: a
						// Character 4 units away is pushed twice as hard as one 2 units away.
						direction.y = 0;
						characterScript.rigidbody.AddForce(direction * explosionForce);
					}
				}
			}
			else if(isFriendly)
			{
			}
		}
        // The fuse counts only while the bomb is shown, so the timer stays at zero until the next
        // throw; isGround stays true until the pooled reset.
        triggerTimer = 0.0f;
        transform.FindChild("OnExplodeEFX").gameObject.SetActive(true);
        renderer.enabled = false;
	}


	public void SetFriendly()
	{
		isFriendly = true;
	}
	
	public void SetHostile()
	{
		isHostile = true;
	}
	
	public void SetDamage(int damage)
	{
		attackDamage = damage;
	}
}
