using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Splits the BoxCollider on this object into a grid of node objects keyed by (x, z) grid index.
/// </summary>
public class Graph : MonoBehaviour
{
	int numberOfNodes;
	public Dictionary<Vector2, GameObject> graphDictionary;
	public List<GameObject> nodesList;
	
	public int amountOfNodesInX = 10;
	public int amountOfNodesInZ = 10;
	public GameObject nodePrefab;
	BoxCollider boxCollider;

	// Use this for initialization
	void Start()
	{
		// Capacity only; each node is added to both the dictionary and nodesList.
		nodesList = new List<GameObject>(amountOfNodesInX * amountOfNodesInZ);
		graphDictionary = new Dictionary<Vector2, GameObject>(amountOfNodesInX * amountOfNodesInZ);
		boxCollider = gameObject.GetComponent<BoxCollider>();

		//Now make just one box!
		float x = boxCollider.size.x / amountOfNodesInX;
		float z = boxCollider.size.z / amountOfNodesInZ;
		
		//Set Box Size, rather than create boxes of different sizes!
		Vector3 scale = new Vector3(x, 1, z);
		// This sets the scale on the prefab asset, so every instance made afterwards gets the same
		// size.
		nodePrefab.transform.localScale = scale;
		
		// bounds.min is the world-space corner; half a cell is added so each node sits in the
		// middle of its cell.
		Vector3 tempPos = boxCollider.bounds.min;
		//correction for pivot at edge of the box
		tempPos.x += nodePrefab.transform.localScale.x * 0.5f;
		//Z...
		tempPos.z += nodePrefab.transform.localScale.z * 0.5f;
		
		for(int i = 0; i < amountOfNodesInX; i++)
		{
			
			for(int j = 0; j < amountOfNodesInZ; j++)
			{
				//New Pos
				Vector3 temp = tempPos;
				GameObject newNode = Instantiate(nodePrefab) as GameObject;
				
				//Collider...
				if(!newNode.collider)
				{
					newNode.AddComponent<BoxCollider>();	
				}
				
				// The offset is taken from the instance's collider bounds, which only match the
				// cell size if the collider fits the scaled prefab.
				temp.x += newNode.collider.bounds.size.x * i;
				temp.z += newNode.collider.bounds.size.z * j;
				
				//New node pos!
				newNode.transform.position = temp;
				
				Node newScript = newNode.GetComponent<Node>();
				newScript.GetCube().renderer.material.color = new Color(Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f),Random.Range(0.0f,1.0f));
			
				
				newScript.SetGraphPosition(i,j);

			
				// Add throws on a duplicate key, so each grid position must be unique.
				graphDictionary.Add(newScript.graphPosition,newNode);
				nodesList.Add(newNode);
			}
		}
		
		int size = nodesList.Count;
		for(int i = 0; i < size; i++)
		{
			Vector2 nodePos = nodesList[i].GetComponent<Node>().GetGraphPosition();
			//farther than 0 in z... can add west element
			if(nodePos.y > 0)
			{
				Vector2 west = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x,(nodesList[i].GetComponent<Node>().GetGraphPosition().y - 1));
				nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.west,graphDictionary[west]);
			}
			//at least farther than 0 in x, has south element
			if(nodePos.x > 0)
			{
				//can add southEast
				if(nodePos.y > 0 )
				{
					Vector2 southEast = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x - 1,(nodesList[i].GetComponent<Node>().GetGraphPosition().y - 1));
					nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.southEast,graphDictionary[southEast]);
					
					//add south regardless, always has
					Vector2 south = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x - 1,(nodesList[i].GetComponent<Node>().GetGraphPosition().y));
					nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.south,graphDictionary[south]);
					
					//highest node would have some to add
					if(nodePos.y < amountOfNodesInZ - 1)
					{
						Vector2 southWest = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x - 1,(nodesList[i].GetComponent<Node>().GetGraphPosition().y + 1));
						nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.southWest,graphDictionary[southWest]);
						
					}
				}
				//cannot add southEast, but needs south!
				else
				{
					Vector2 south = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x - 1,(nodesList[i].GetComponent<Node>().GetGraphPosition().y));
					nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.south,graphDictionary[south]);
					//add southwest if not the highest one!
					if(nodePos.y < amountOfNodesInZ - 1)
					{
						Vector2 southWest = new Vector2(nodesList[i].GetComponent<Node>().GetGraphPosition().x - 1,(nodesList[i].GetComponent<Node>().GetGraphPosition().y + 1));
						nodesList[i].GetComponent<Node>().AddNodeToDirection(Directions.southWest,graphDictionary[southWest]);
						
					}
				}
			}
			
			
			
		}

	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
