/*
 * Represents one cell of a node graph. Awake gives it a trigger box collider, shows or hides its
 * renderer according to isVisible, and creates its neighbour table. Any object other than a Node,
 * Graph or Ground entering the trigger marks the node as colliding and is remembered, and leaving
 * clears that again. AddNodeToDirection links two nodes both ways, each storing the other under
 * the opposite compass direction.
 */
using UnityEngine;
using System.Collections.Generic;

public enum Directions { none, north, northEast, east, southEast, south, southWest, west, northWest };

public class Node : MonoBehaviour {
	public int nodeCost;
	public bool isColliding;
    public bool isVisible;
    public Vector2 graphPosition;
    public GameObject collidingObject;
    /// <summary>
    /// Maps each direction to the neighbouring node object. It is created in Awake, so nodes must
    /// have run Awake before they are linked.
    /// </summary>
    public Dictionary<Directions, GameObject> neighbourDictionary;

    /// <summary>
    /// Only a capacity hint for the eight compass directions.
    /// </summary>
    private int numberOfNeighbours = 8;

    public enum ActiveStates
    {
        deactive,
        active,
    }


    public ActiveStates currentState;
    // Use this for initialization
    void Awake () {
        collidingObject = null;
        graphPosition = Vector2.zero;
        gameObject.AddComponent<BoxCollider>();
		// A trigger reports overlaps through OnTriggerEnter and OnTriggerExit without blocking
		// anything.
		gameObject.GetComponent<BoxCollider>().isTrigger = true;

        if (isVisible)
            renderer.enabled = true;
        else
            renderer.enabled = false;

        neighbourDictionary = new Dictionary<Directions, GameObject>(numberOfNeighbours);
	}
	
	// Update is called once per frame
	void Update () {
		
    }

    void OnTriggerEnter(Collider other)
    {
        // Other nodes, the graph and the ground are ignored, so only other objects mark a node as
        // colliding.
        if (other.gameObject.tag != "Node" && other.gameObject.tag != "Graph" && other.gameObject.tag != "Ground")
        {
            collidingObject = other.gameObject;
            // Both enter and exit leave currentState deactive; isColliding is what tells the two
            // apart.
            currentState = ActiveStates.deactive;
            isColliding = true;
        }
	}

	void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag != "Node" && other.gameObject.tag != "Graph" && other.gameObject.tag != "Ground")
		{
            // Only one object is tracked: any qualifying exit clears it and resets isColliding.
            collidingObject = null;
            currentState = ActiveStates.deactive;
            isColliding = false;
		}
	}

	public void SetGraphPosition(int x, int y)
    {
        // Stored as floats in a Vector2 even though the values are set from integers.
        graphPosition.x = x;
        graphPosition.y = y;
    }

    public Vector2 GetGraphPosition()
    {
        return graphPosition;
    }

    public Renderer GetCube()
    {
        return renderer;
    }

    public void AddNodeToDirection(Directions direction, GameObject node)
    {
        // Each call writes both sides. Example: A.AddNodeToDirection(east, B) stores B under east
        // in A, and A under west in B. Dictionary.Add throws if a direction is already taken on
        // either side, so each pair must be linked once, from one side only.
        if (node != null && direction != Directions.none)
        {
            switch (direction)
            {
                case Directions.east:
                    neighbourDictionary.Add(direction, node);
                    Node rightNode = node.GetComponent<Node>();
                    rightNode.neighbourDictionary.Add(Directions.west, this.gameObject);
                    break;

                case Directions.west:
                    neighbourDictionary.Add(direction, node);
                    Node leftNode = node.GetComponent<Node>();
                    leftNode.neighbourDictionary.Add(Directions.east, this.gameObject);
                    break;

                case Directions.north:
                    neighbourDictionary.Add(direction, node);
                    Node backNode = node.GetComponent<Node>();
                    backNode.neighbourDictionary.Add(Directions.south, this.gameObject);
                    break;

                case Directions.northEast:
                    neighbourDictionary.Add(direction, node);
                    Node backRightNode = node.GetComponent<Node>();
                    backRightNode.neighbourDictionary.Add(Directions.southWest, this.gameObject);
                    break;

                case Directions.northWest:
                    neighbourDictionary.Add(direction, node);
                    Node backLeftNode = node.GetComponent<Node>();
                    backLeftNode.neighbourDictionary.Add(Directions.southEast, this.gameObject);
                    break;

                case Directions.southEast:
                    neighbourDictionary.Add(direction, node);
                    Node frontRightNode = node.GetComponent<Node>();
                    frontRightNode.neighbourDictionary.Add(Directions.northWest, this.gameObject);
                    break;

                case Directions.southWest:
                    neighbourDictionary.Add(direction, node);
                    Node frontLeftNode = node.GetComponent<Node>();
                    frontLeftNode.neighbourDictionary.Add(Directions.northEast, this.gameObject);
                    break;

                case Directions.south:
                    neighbourDictionary.Add(direction, node);
                    Node frontNode = node.GetComponent<Node>();
                    frontNode.neighbourDictionary.Add(Directions.north, this.gameObject);
                    break;

                default:
                    // Directions.none is filtered out above and every other value has a case, so
                    // this is reached only for values outside the enum.
                    print("Error! Direction: " + direction + " Node: " + node);
                    break;
            }
        }
        else
        {
            print("Error! Direction or node is invalid");
        }

    }
}
