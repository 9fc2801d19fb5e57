/*
 * Equips a new item by parenting it to this object, and throws any item already held away as a
 * physics object. Start must find the tagged Game Manager before SwapEquipment runs, because the
 * throw reads its enemy list. currentMass carries the new item's Rigidbody mass from pickup to the
 * later throw, since the Rigidbody is destroyed while the item is held.
 */
using UnityEngine;

public class CurrentEquip : MonoBehaviour {
    public GameObject currentItem;

    private GameObject weaponPosition;
    private GameObject currentCharacter;
    private GameObject itemObject;

    private Collider currentItemCollider;
    private GameManager gameManager;

    public float currentMass = 1.0f;

    private float throwAwayForce = 200;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
    }

    void Update()
    {
    }

    public void SwapEquipment(GameObject newItem)
    {
        if (currentItem)
        {
            // DetachChildren unparents every child of this transform, not only the held item.
            transform.DetachChildren();
            GameObject throwItem = currentItem;

            currentItem = null;
            itemObject = null;

            throwItem.collider.isTrigger = false;

            // The thrown item gets a fresh Rigidbody using the mass saved when it was picked up.
            throwItem.AddComponent<Rigidbody>();
            throwItem.rigidbody.mass = currentMass;
            throwItem.rigidbody.useGravity = true;
            throwItem.GetComponent<Item>().SetCurrentCharacter(null);
            // x and z are random in [-1, 1] while y is fixed at 1, so the throw always goes
            // upward; for example (0.5, 1, -0.2) scaled by 200.
            float xThrow = Random.Range(-1f, 1f);
            float yThrow = 1;
            float zThrow = Random.Range(-1f, 1f);

            Vector3 throwDirection = new Vector3(xThrow, yThrow, zThrow);

            // The thrown item passes through every enemy in the game manager's list.
            foreach (GameObject enemy in gameManager.enemies)
            {
                Physics.IgnoreCollision(enemy.collider, throwItem.collider);
            }

            Item item = throwItem.GetComponent<Item>();
            item.isOnGround = true;
            throwItem.rigidbody.AddForce(throwDirection * throwAwayForce);
        }
        currentItem = newItem;
        currentItem.transform.parent = transform;

        if (currentItem.rigidbody)
        {
            currentMass = currentItem.rigidbody.mass;
            currentItem.rigidbody.velocity = Vector3.zero;
        }
        currentItem.transform.position = transform.position;

        currentItem.transform.rotation = transform.rotation;
        // Iterating a Transform walks its direct children; the first one tagged "Item" becomes
        // itemObject, and if none matches, itemObject keeps its earlier value.
        foreach (Transform itemTransform in currentItem.GetComponentInChildren<Transform>())
        {
            if (itemTransform.tag == "Item")
            {
                itemObject = itemTransform.gameObject;
                break;
            }
        }

        // As a trigger without a Rigidbody, the held item follows its parent instead of being
        // simulated by physics.
        currentItem.collider.isTrigger = true;
        Destroy(currentItem.rigidbody);
    }

    public void SetWeaponPosition(GameObject obj)
    {
        weaponPosition = obj;
    }

    public GameObject GetCurrentWeapon()
    {
        return currentItem;
    }

    public GameObject GetItemObject()
    {
        return itemObject;
    }

    public void SetCurrentCharacter(GameObject character)
    {
        currentCharacter = character;
    }
}
