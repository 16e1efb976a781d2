/*
 * Turns a text map asset into a grid of tile GameObjects and records the route that runs through
 * it. The map text holds at least three sections, each following a "data=" marker: the first gives
 * tile kinds, the second waypoints and the third starting-zone cells. LoadLevelData is reached
 * through GenerateAndSaveMeshes and parses the first section. It builds colliders and meshes, then
 * calls InitializeWaypoints, LoadWaypoints and LoadZoneDetectionPoints in that order. The last of
 * these relies on the "x_y" tile objects that the first pass created, and CalculateMD5Hash stands
 * apart, fingerprinting any string.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class LevelManager : BaseClass {

	// Constants
	public const float UNIT = 1.28f;
	/// <summary>
	/// Step height: an id 2 tile has its top at one HEIGHT, and side faces reach down to -HEIGHT.
	/// </summary>
	public const float HEIGHT = 0.32f;
	
	// Data
	public TextAsset map;
	public string hash;

	// Gameobjects
	public MyPlayer player;

	// Materials
	public Material material;
	public Material materialHigh;
	public Material materialSpeedLeft;
	public Material materialSpeedRight;
	public Material materialSpeedUp;
	public Material materialSpeedDown;
	public Material checkeredMaterial;

	// Variables
	public Vector3 playerStartPosition;

	private double previousDistance;
	public Vector3[] waypoints;
	public float[] waypointRotations;
	public ColorSchemeManager.ColorScheme colors;

	/// <summary>
	/// Parsed cell: id is the geometry kind (0 empty, 1 floor, 2 raised, other values skipped when
	/// building) and zone is the behaviour code taken from the map value.
	/// </summary>
	public struct TileInfo {
		public int id;
		public int zone;
		public TileInfo(int id, int zone) {
			this.id = id;
			this.zone = zone;
		}
	}

	/// <summary>
	/// One entry per track (Game.nbLevels); unlocked reads the saved is_unlocked_track_N flag.
	/// </summary>
	public class Level {
		public int index;
		public bool unlocked {
			get { return EncryptedPlayerPrefs.GetInt("is_unlocked_track_" + index, 0) == 1; }
		}
	}

	public static Level[] levels {
		get {
			Level[] list = new Level[Game.instance == null ? 0 : Game.instance.nbLevels];
			for (int i = 0; i < list.Length; i++) {
				list[i] = new Level { index = i };
			}
			return list;
		}
	}

	// Get Checksum Value for Level
	public string CalculateMD5Hash(string input) {
		var md5 = MD5.Create();
		// ASCII encoding replaces any non-ASCII character with '?', so texts differing only in
		// such characters hash alike.
		byte[] inputBytes = Encoding.ASCII.GetBytes(input);
		byte[] hashBytes = md5.ComputeHash(inputBytes);
		var sb = new StringBuilder();
		for (int i = 0; i < hashBytes.Length; ++i) {
			// Each of the 16 digest bytes becomes two uppercase hex digits, e.g. 0x0A gives "0A",
			// so the result is always 32 characters.
			sb.Append(hashBytes[i].ToString("X2"));
		}
		return sb.ToString();
	}

	/// <summary>
	/// Activate level.
	/// </summary>

	public void Activate() {
		gc.SetActive(true);
	}

	// Level Generation ---------------------------------------------------------------------

	private string rootSavedMeshPath = null;
	private bool generateMeshes = false;

	//	Stores the mesh root path and generates the level.
	public void GenerateAndSaveMeshes (string rootPath) {
		rootSavedMeshPath = rootPath;
		generateMeshes = true;
		this.LoadLevelData ();
	}

	// Data -----------------------------------------------------------------------------------------

	/// <summary>
	/// Generates map from map txt file. 
	/// </summary>
	private void LoadLevelData () {
		Debug.Log ("Generating mesh data ...");

		// Data
		string trimmedMap = map.text.Split ("data=")[1].Trim();
		string[] lines = trimmedMap.Split ("\n");
		// Each row ends with a comma, so splitting yields an empty trailing piece that Length-1
		// drops; width comes from the first row only, so a longer later row would overflow the
		// array.
		TileInfo[,] tiles = new TileInfo[lines[0].Split(",").Length-1, lines.Length];

		for (int y=0; y<lines.Length; y++)
		{
			string[] tileIds = lines[y].Split(",");
			for (int x=0; x<lines[y].Split(",").Length-1; x++)
			{
				int id = int.Parse(tileIds[x]);
				int zone = 0;
				// Values of zero or below leave the cell at its default (0, 0), which is built as
				// an empty cell.
				if (id > 0) {
					if (id == 2) {
						// hole!
					} else if (id == 3) {
						// sets startingpoint
						id = 1;
						// If several cells hold 3, the last one in row-major order sets the start,
						// e.g. x=2, y=1 gives (2.56, 0, -1.28).
						playerStartPosition = new Vector3(x * UNIT, 0, -y * UNIT);
					} else if (id == 5) {
						// startig tile
						id = 1;
					} else if (id == 6) {
						// left spring tile
						id = 1;
						zone = 1;
					} else if (id == 7) {
						// right spring tile
						id = 1;
						zone = 2;
					} else if (id == 8) {
						// up spring tile
						id = 1;
						zone = 3;
					} else if (id == 9) {
						// down spring tile
						id = 1;
						zone = 4;
					} else if (id == 10) {
						// left conveyer tile
						id = 1;
						zone = 5;
					} else if (id == 11) {
						// right conveyer tile
						id = 1;
						zone = 6;
					} else if (id == 12) {
						// up conveyer tile
						id = 1;
						zone = 7;
					} else if (id == 25) {
						id = 1;
						// finish line
						zone = 26;
					}
					// Values not listed above, such as 4, keep their id and are skipped when
					// building, so they produce no GameObject.
					tiles[x, y] = new TileInfo(id, zone);
				}
			}
		}
		for (int x=0; x<tiles.GetLength(0); x++) {
			for (int y=0; y<tiles.GetLength(1); y++) {
				// Only ids 0, 1 and 2 become GameObjects named "x_y", the name
				// LoadZoneDetectionPoints looks up later.
				if (tiles[x, y].id < 3) {
					int id = tiles[x, y].id;

					GameObject tile = new GameObject (x + "_" + y);
					tile.transform.parent = tc;
					tile.transform.position = new Vector3 (x * UNIT, 0.0f, -y * UNIT);
					// The 1.005 scale makes neighbouring tiles overlap slightly.
					tile.transform.localScale = new Vector3 (1.005f, 1.0f, 1.005f);

					// Empty (0) and id 2 cells get only this layer-8 trigger with WallCollision;
					// floor cells get their zone trigger below instead.
					if (id == 2 || id == 0)
					{
						// hole
						BoxCollider c = tile.AddComponent<BoxCollider>();
						c.size = new Vector3(UNIT, UNIT, UNIT);
						c.center = Vector3.zero;
						tile.gameObject.layer = 8; // Tile Layer
						c.isTrigger = true;
						tile.AddComponent<WallCollision>();
					}

					if (id != 0)
					{
						// tile
						if (id != 2)
						{
							BoxCollider tileCollider = tile.AddComponent<BoxCollider>();
							tileCollider.size = new Vector3(UNIT, UNIT, UNIT);
							tileCollider.center = Vector3.zero;
							// Zones 0 through 7 map to layers 9 through 16, e.g. zone 3 gives
							// layer 12; the finish zone 26 keeps the default layer.
							if(tiles[x, y].zone <= 7)
								tile.gameObject.layer = tiles[x, y].zone + 9; // Zone Layers
							tileCollider.isTrigger = true;
						}


						MeshBuilder mb = null;

						// Zones 4 to 7 get a second material and SpeederCollision: 4 uses
						// materialSpeedRight, 5 Up, 6 Left, 7 Down. Zones 1 to 3 fall to the plain
						// branch and differ only by layer.
						if(tiles[x, y].zone >= 4 && tiles[x, y].zone <= 7)
						{
							if(tiles[x, y].zone == 4)
							{
								mb = new MeshBuilder(tile, id == 1 ? material : materialHigh, materialSpeedRight);
							}
							else if(tiles[x, y].zone == 5)
							{
								mb = new MeshBuilder(tile, id == 1 ? material : materialHigh, materialSpeedUp);
							}
							else if(tiles[x, y].zone == 6)
							{
								mb = new MeshBuilder(tile, id == 1 ? material : materialHigh, materialSpeedLeft);
							}
							else if(tiles[x, y].zone == 7)
							{
								mb = new MeshBuilder(tile, id == 1 ? material : materialHigh, materialSpeedDown);
							}

							// The top quad sits at (id-1)*HEIGHT: 0 for floor, HEIGHT for id 2.
							mb.AddQuad (new Vector3 (-UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), new Vector3 (-UNIT / 2, (id-1)*HEIGHT, UNIT / 2),
								new Vector3 (UNIT / 2, (id-1)*HEIGHT, UNIT / 2), new Vector3 (UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), Color.white, 1);

							tile.AddComponent<SpeederCollision>();
						}
						else if(tiles[x, y].zone == 26)
						{
							mb = new MeshBuilder(tile, id == 1 ? material : materialHigh, checkeredMaterial);

							mb.AddQuad (new Vector3 (-UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), new Vector3 (-UNIT / 2, (id-1)*HEIGHT, UNIT / 2),
								new Vector3 (UNIT / 2, (id-1)*HEIGHT, UNIT / 2), new Vector3 (UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), Color.white, 1);

							tile.AddComponent<FinishLineCollision>();
						}
						else
						{
							mb = new MeshBuilder(tile, id == 1 ? material : materialHigh);

							mb.AddQuad (new Vector3 (-UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), new Vector3 (-UNIT / 2, (id-1)*HEIGHT, UNIT / 2),
								new Vector3 (UNIT / 2, (id-1)*HEIGHT, UNIT / 2), new Vector3 (UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), Color.white, 0);
						}

						// Side faces
						if (id == 2 || ((x < tiles.GetLength(0)-1) && tiles[x+1, y].id < id))
							mb.AddQuad (new Vector3 (UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), new Vector3 (UNIT / 2, (id-1)*HEIGHT, UNIT / 2),
								new Vector3 (UNIT / 2, -HEIGHT, UNIT / 2), new Vector3 (UNIT / 2, -HEIGHT, -UNIT / 2), Color.white, 0);
						// Like the east face above, the south face (toward the next row, at -z) is
						// drawn when the neighbour is lower or the tile is id 2. On the last
						// column or row a floor tile gets no face; floor beside an empty cell gets
						// a wall from 0 down to -HEIGHT.
						if(id == 2 || ((y < tiles.GetLength(1)-1) && tiles[x, y+1].id < id))
							mb.AddQuad (new Vector3 (-UNIT / 2, (id-1)*HEIGHT, -UNIT / 2), new Vector3 (UNIT / 2, (id-1)*HEIGHT, -UNIT / 2),
								new Vector3 (UNIT / 2, -HEIGHT, -UNIT / 2), new Vector3 (-UNIT / 2, -HEIGHT, -UNIT / 2), Color.white, 0);
						mb.Build ();
					}
				}
			}
		}

		// InitializeWaypoints must run first, because LoadWaypoints writes into the arrays it
		// allocates.
		InitializeWaypoints ();
		LoadWaypoints ();

		LoadZoneDetectionPoints ();
	}

	public void InitializeWaypoints () {
		// Room for 12 waypoints; a route section with more markers throws in LoadWaypoints.
		waypoints = new Vector3[12];
		waypointRotations = new float[12];
	}

	public void LoadWaypoints () {
		// Second "data=" section; cells 21 to 24 are waypoints taken in row-major order, so the
		// index follows reading order, not route shape.
		string trimmedMap = map.text.Split ("data=")[2].Trim();
		string[] lines = trimmedMap.Split ("\n");
		TileInfo[,] tiles = new TileInfo[lines[0].Split(",").Length-1, lines.Length];

		int id = 0;
		for (int y=0; y<lines.Length; y++)
		{
			string[] tileIds = lines[y].Split(",");
			for (int x=0; x<lines[y].Split(",").Length-1; x++)
			{
				int tid = int.Parse(tileIds[x]);
				// For example, a 22 at x=3, y=0 stores position (3.84, 0, 0) with rotation 270.
				if (tid > 20 && tid < 25)
				{
					Vector3 position = new Vector3(x * UNIT, 0, -y * UNIT);
					float rotation = 0f;
					switch (tid) {
					case 21:
						rotation = 90f;
						break;
					case 22:
						rotation = 270f;
						break;
					case 23:
						rotation = 0f;
						break;
					case 24:
						rotation = 180f;
						break;
					}
					waypointRotations[id] = rotation;
					waypoints[id] = position;
					id++;
				}
			}
		}
	}

	public void LoadZoneDetectionPoints () {
		// Third section; each 13 marks a cell whose existing tile gets StartingZoneCollision.
		string trimmedMap = map.text.Split ("data=")[3].Trim();
		string[] lines = trimmedMap.Split ("\n");
		TileInfo[,] tiles = new TileInfo[lines[0].Split(",").Length-1, lines.Length];
		for (int y=0; y<lines.Length; y++)
		{
			string[] tileIds = lines[y].Split(",");
			for (int x=0; x<lines[y].Split(",").Length-1; x++)
			{
				int id = int.Parse(tileIds[x]);
				if(id == 13)
				{
					string levelName = this.name;
					// The cell must have been built as a tile (id 0 to 2 in the first section);
					// otherwise FindChild returns null and reading gameObject throws.
					GameObject tile = GameObject.Find (levelName).transform.FindChild (x + "_" + y).gameObject;
					tile.AddComponent<StartingZoneCollision>();
				}
			}
		}
	}

}
