/*
 * Counts hits in a combo chain: AddToChain starts or extends the chain, and Update ends it and
 * resets the count to zero once the countdown window runs out.
 */
using UnityEngine;

public class ComboSystem : MonoBehaviour {
    public int numberOfChain;
    public bool chainStart;

    private float endBuffer;
    public float secondsBeforeChainEnds = 5.0f;
	// Use this for initialization
	void Start () {
        // endBuffer keeps the configured window length, because secondsBeforeChainEnds is then
        // reused as the remaining time that Update counts down.
        endBuffer = secondsBeforeChainEnds;
	}
	
	// Update is called once per frame
	void Update () {
        if (chainStart)
        {
            secondsBeforeChainEnds -= Time.deltaTime;

            if (secondsBeforeChainEnds <= 0)
            {
                secondsBeforeChainEnds = endBuffer;
                numberOfChain = 0;
                chainStart = false;
            }
        }
	}

    public void AddToChain()
    {
        if (chainStart)
        {
            numberOfChain++;
            secondsBeforeChainEnds = endBuffer;
        }
        else
        {
            numberOfChain = 1;
            chainStart = true;
        }
    }
}
