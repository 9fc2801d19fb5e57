/*
 * Keeps an active wall for decayTime seconds, then deactivates it, zeroes its timer and parks it
 * at the Game Manager's position, so a reused wall starts a fresh countdown.
 */
using UnityEngine;

public class IceWall : MonoBehaviour
{
    public float decayTime;
    private GameManager gameManager;
    public float timer;

    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();
        timer = 0;
    }


    // Update is called once per frame
    void Update()
    {
        if (gameObject.activeSelf)
        {
            timer += Time.deltaTime;

            if (timer > decayTime)
            {
                timer = 0;
                gameObject.SetActive(false);
                transform.position = gameManager.transform.position;
            }
        }
    }
}
