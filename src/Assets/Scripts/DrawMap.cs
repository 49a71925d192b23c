/*
 * Builds a room and a hallway from prefab copies when the scene starts, all parented under this
 * object. Start measures the tile sprite, then Generate lays out the room grid before a hallway
 * that runs downward from the door gap in the room's bottom wall. Every cell gets a floor tile,
 * and border cells also get wall pieces.
 */
using UnityEngine;

public class DrawMap : MonoBehaviour
{
	public GameObject Tile;
	public int width;
	public int height;

	private float spacingX;
	private float spacingY;

	public GameObject HorizontalWall;
	public GameObject HorizontalWallDoor;
	public GameObject VerticalWallRight;
	public GameObject VerticalWallLeft;
	public int hallwayWidth;
	public int hallwayHeight;

	private SpriteRenderer TileSprite;

	public float z;

	private float TileWidth;
	private float TileHeight;


	// Use this for initialization
	void Start ()
	{
		TileSprite = Tile.GetComponent<SpriteRenderer>();
		TileWidth = TileSprite.bounds.size.x;
		TileHeight = TileSprite.bounds.size.y;

		// Half a tile centres each piece in its cell; spacingX pairs with TileHeight and spacingY
		// with TileWidth, matching the coordinates below.
		spacingX = (TileHeight / 2.0f);
		spacingY = (TileWidth / 2.0f);
		Generate ();
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	public void Generate ()
	{
		GenerateRoom ();
		GenerateHallway ();
	}

	public void GenerateRoom ()
	{
		// i counts rows along y (width of them), and j counts columns along x (height of them).
		for (int i = 0; i < width; i++)
		{
			for (int j = 0; j < height; j++)
			{
				// Top Wall
				if (i == width - 1)
				{
					// The top corners get a side wall as well as the top wall piece; the bottom
					// corners get only a horizontal piece.
					if (j == 0)
					{
						GameObject verticalWallInstance = Instantiate(VerticalWallLeft, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
						verticalWallInstance.transform.SetParent(transform);
					}
					else if (j == height - 1)
					{
						GameObject verticalWallInstance = Instantiate(VerticalWallRight, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
						verticalWallInstance.transform.SetParent(transform);
					}
                    GameObject wallInstance = Instantiate(HorizontalWall, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
					wallInstance.transform.SetParent(transform);
				}
				// Bottom Wall
				else if (i == 0)
				{
					// Door pieces span the hallway's columns: height 10 and hallwayWidth 4 give j
					// from 3 to 6, while integer division makes hallwayWidth 3 give j 4 to 5.
					if (j >= height / 2 - (hallwayWidth / 2) && j <= height / 2 + (hallwayWidth / 2) - 1)
					{
						GameObject wallInstance = Instantiate(HorizontalWallDoor, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
						wallInstance.transform.SetParent(transform);
					}
					else
					{
						GameObject wallInstance = Instantiate(HorizontalWall, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
						wallInstance.transform.SetParent(transform);
					}
				}
				// Left Wall
				else if (j == 0)
				{
					GameObject verticalWallInstance = Instantiate(VerticalWallLeft, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
					verticalWallInstance.transform.SetParent(transform);
				}
				// Right Wall
				else if (j == height - 1)
				{
					GameObject verticalWallInstance = Instantiate(VerticalWallRight, new Vector3(j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
					verticalWallInstance.transform.SetParent(transform);
				}

				GameObject instance = Instantiate (Tile, new Vector3 (j * TileHeight + (spacingX), i * TileWidth + (spacingY), z), Quaternion.identity);
				instance.transform.SetParent (transform);
			}
		}
	}

	public void GenerateHallway ()
	{
		// The same column range as the door gap, with i now the column index along x.
		for(int i = height / 2 - (hallwayWidth / 2); i < height / 2 + (hallwayWidth / 2); i++)
		{
			for(int j = 0; j < hallwayHeight; j++)
			{
				// Left Hallway Wall
				if(i == height / 2 - (hallwayWidth / 2))
				{
					// Side walls sit one TileWidth above their floor tile and at z - 1.
					GameObject verticalWallInstance = Instantiate(VerticalWallLeft, new Vector3(i * TileHeight + (spacingX), -1 * (j * TileWidth + (spacingY)) + TileWidth, z - 1), Quaternion.identity);
					verticalWallInstance.transform.SetParent(transform);
				}
				// Right Hallway Wall
				else if(i == height / 2 + (hallwayWidth / 2) - 1)
				{
					GameObject verticalWallInstance = Instantiate(VerticalWallRight, new Vector3(i * TileHeight + (spacingX), -1 * (j * TileWidth + (spacingY)) + TileWidth, z - 1), Quaternion.identity);
					verticalWallInstance.transform.SetParent(transform);
				}
				// Rows extend downward, so j = 0 centres a tile at -spacingY, directly below the
				// room's bottom row at +spacingY.
				GameObject instance = Instantiate (Tile, new Vector3 (i * TileHeight + (spacingX), -1 * (j * TileWidth + (spacingY)), z), Quaternion.identity);
				instance.transform.SetParent (transform);
			}
		}
	}
}
