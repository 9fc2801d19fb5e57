using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is for everything enemy detection. To use this you must assign it to a gameObject within a character model.
/// </summary>
public class EnemyDetection : MonoBehaviour {

    /// <summary>
    /// Refilled by each Update with the enemies inside the radius; an entry can still outlive its
    /// object until the next Update.
    /// </summary>
    public List<GameObject> enemiesInRange;
    public bool areEnemiesInRange;
    public float radius = 30;

    // Use this for initialization
    void Start() {
        enemiesInRange = new List<GameObject>();
    }

    // Update is called once per frame
    void Update() {
        //overlapShere checks for any collisions within the given radius.
        Collider[] colliders = Physics.OverlapSphere(transform.position, radius);
        enemiesInRange.Clear();

        for( int i = 0; i < colliders.Length; i++ ) {
            //if the collided object is actually an enemy and the object exists we do magic
            if ( colliders[i].tag == "Enemy" ) {
                GameObject enemyObject = colliders[i].gameObject;

                if (enemyObject) {
                    int enemyListSize = enemiesInRange.Count;
                    bool alreadyInList = false;

                    //checks if the enemy is already in the list
                    for (int j = 0; j < enemyListSize; j++) {         
                        // alreadyInList becomes true when the enemy is already listed, and an
                        // enemy is added only while it stays false.
                        if (enemyObject.Equals(enemiesInRange[j])) {
                            alreadyInList = true;
                            break;
                        }
                    }

                    //if the enemy is not already in the list we add it
                    if (!alreadyInList) {
                        enemiesInRange.Add(enemyObject);
                    }
                }
            }
        }

        // True while any enemy is inside the radius.
        if (enemiesInRange.Count > 0) {
            areEnemiesInRange = true;
        }else {
            areEnemiesInRange = false;
        }
    }

    /// <summary>
    /// This method finds the shortest distance between our character and an enemy within the specified radius.
    /// If there is no enemy within the distance this method will return NULL.
    /// </summary>
    /// <returns>GameObject of the closest enemy</returns>
    public GameObject GetClosestEnemy() {
        GameObject closestEnemy = null;
        // Starts at float.MaxValue so the first live, active enemy always replaces it.
        float bestDistance = float.MaxValue;
        Vector3 myPos = transform.position;

        //check all the enemies that are within the radius.
        int maxCount = enemiesInRange.Count;
        // maxCount is read once before the loop, so a RemoveAt shortens it and steps i back.
        for (int i = 0; i < maxCount; i++) {
            //make sure that the enemy exists
            if (enemiesInRange[i]) {
                //check that the enemy is alive
                if (enemiesInRange[i].activeSelf) {
                    //get the enemies position
                    Vector3 enemyPos = enemiesInRange[i].transform.position;

                    float curDistance = Vector3.Distance(myPos, enemyPos);

                    //compare the possible new shortest distance and determine if i should save it or not.
                    if (curDistance < bestDistance) {

                        closestEnemy = enemiesInRange[i];
                        bestDistance = curDistance;
                    }
                }
            //if the enemy does not exist in our enemylist, then we remove it becasue it has been deleted.
            } else {
                enemiesInRange.RemoveAt(i);
                i--;//just to make sure we dont skip the next enemy or index past the list
                maxCount--;
            }
        }

        // Null when the list is empty or holds no live, active enemy.
        return closestEnemy; //could possibly be NULL
    }
}
