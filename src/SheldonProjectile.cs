using UnityEngine;
/// <summary>
/// This projectile is for the R&D prototype of Sheldon, the brain turret. It is a physics based projectile rocket, since the turret is in the physics world.
/// When the projectile strikes a target of its assigned type, it does damage and is destroyed.
/// </summary>
public class SheldonProjectile : MonoBehaviour {
	public int attackStrength;
	public float projectileSpeed;
	public float timeToDestroy = 3;
	/// <summary>
	/// None is the default, so an unassigned rocket ignores every hit.
	/// </summary>
	public enum Targets{ None = -1, Enemies, Characters};
	public Targets setTargets = Targets.None;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Shoot()
	{
		// The rocket flies along its local right axis, not forward.
		Vector3 currentSpeed = transform.right * projectileSpeed;
		if(rigidbody)
		{
			// Assigning constraints replaces any others, leaving only the Y position frozen so the
			// rocket keeps its height.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY;
			rigidbody.velocity += currentSpeed;
		}
		// The rocket is removed after timeToDestroy seconds, 3 by default, even if it hits
		// nothing.
		Destroy(gameObject, timeToDestroy);
	}
	void OnTriggerEnter(Collider otherObject)
	{
		switch(setTargets)
		{
		
		// The rocket is destroyed only on a target of its assigned type and passes through
		// anything else.
		case SheldonProjectile.Targets.Characters:
			if(otherObject.tag == "Character")
			{
				otherObject.transform.gameObject.GetComponent<Character>().TakeDamage(attackStrength);
				Destroy(gameObject);
			}
			break;
		case SheldonProjectile.Targets.Enemies:
			if(otherObject.tag == "Enemy")
			{
				otherObject.transform.gameObject.GetComponent<Enemy>().TakeDamage(attackStrength);
				Destroy(gameObject);
			}
			break;
		case Targets.None:
			print("No Target set or this projectile is useless");
			break;
		default:
			print("Somehow you broke shit with projectile");
			break;
		}
	}
	public void SetProjectileTargets(Targets target)
	{
		setTargets = target;
	}
}
