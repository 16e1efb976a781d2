/*
 * Check how LevelManager turns a text map into child tiles named x_y, each with its own layer,
 * collision components and renderer, along with a start position and waypoint arrays. One test
 * reads the prebuilt Level1 resource after loading Main; the other builds a small three-block map
 * in place through GenerateAndSaveMeshes.
 */
using UnityEngine;
using Xunit;

public class TrackTests : Playing
{
	/// <summary>
	/// Cells are found by the child name x_y, and Transform.Find gives null when no such child
	/// exists.
	/// </summary>
	static Transform Cell(GameObject level, int x, int y) { return level.transform.Find(x + "_" + y); }

	[Fact]
	public void AShippedMapIsBuiltIntoTilesZonesAndWaypoints()
	{
		Scenes.Register();
		Application.LoadLevel("Main");
		GameObject level = (GameObject)Resources.Load("Level1");
		LevelManager track = level.GetComponent<LevelManager>();
		const float U = LevelManager.UNIT;

		// Positions are multiples of LevelManager.UNIT with z negative. The start at (2, -28)
		// units is also waypoints[7], and the next slot, waypoints[8], is zero.
		Assert.Equal(new Vector3(2 * U, 0, -28 * U), track.playerStartPosition);
		Assert.Equal(8, Cell(level, 0, 0).gameObject.layer);
		Assert.NotNull(Cell(level, 0, 0).GetComponent<WallCollision>());
		Assert.Null(Cell(level, 1, 1).GetComponent<WallCollision>());
		Assert.Equal(9, Cell(level, 1, 1).gameObject.layer);
		Assert.NotNull(Cell(level, 1, 1).GetComponent<MeshRenderer>());
		Assert.NotNull(Cell(level, 2, 5).GetComponent<FinishLineCollision>());
		Assert.Equal(2, Cell(level, 2, 5).GetComponent<MeshRenderer>().materials.Length);
		Assert.NotNull(Cell(level, 2, 21).GetComponent<SpeederCollision>());
		Assert.Equal(14, Cell(level, 2, 21).gameObject.layer);
		Assert.Equal(10, Cell(level, 2, 25).gameObject.layer);
		Assert.NotNull(Cell(level, 2, 25).GetComponent<StartingZoneCollision>());
		Assert.NotNull(Cell(level, 1, 16).GetComponent<StartingZoneCollision>());
		Assert.Null(Cell(level, 2, 24).GetComponent<StartingZoneCollision>());
		Assert.Equal(new Vector3(2 * U, 0, -7 * U), track.waypoints[0]);
		Assert.Equal(new Vector3(2 * U, 0, -28 * U), track.waypoints[7]);
		Assert.Equal(Vector3.zero, track.waypoints[8]);
	}

	[Fact]
	public void TheMapSectionsReadTileKindsWaypointCodesAndZoneMarks()
	{
		string map = "data=\n0,3,2,\n4,7,25,\n3,1,11,\n" + "data=\n21,22,0,\n0,23,24,\n0,0,0,\n" + "data=\n0,0,0,\n0,13,0,\n0,0,0,\n";
		GameObject level = new GameObject("Custom");
		LevelManager track = level.AddComponent<LevelManager>();
		track.map = new TextAsset(map);
		track.GenerateAndSaveMeshes("Custom");
		const float U = LevelManager.UNIT;

		Assert.Equal(new Vector3(0, 0, -2 * U), track.playerStartPosition);
		Assert.Null(Cell(level, 0, 1));
		Assert.NotNull(Cell(level, 2, 0).GetComponent<WallCollision>());
		Assert.NotNull(Cell(level, 2, 0).GetComponent<MeshRenderer>());
		Assert.Equal(11, Cell(level, 1, 1).gameObject.layer);
		Assert.NotNull(Cell(level, 1, 1).GetComponent<StartingZoneCollision>());
		Assert.NotNull(Cell(level, 2, 1).GetComponent<FinishLineCollision>());
		// Cell 2_1 carries the finish trigger yet stays on layer 0, unlike the zone at 1_1, which
		// is on layer 11.
		Assert.Equal(0, Cell(level, 2, 1).gameObject.layer);
		Assert.Equal(15, Cell(level, 2, 2).gameObject.layer);
		// The block of waypoint codes yields the rotations 90, 270, 0 and 180 in the first four
		// slots, and the fifth slot is left at 0.
		Assert.Equal(new float[] { 90, 270, 0, 180, 0 }, new float[] { track.waypointRotations[0], track.waypointRotations[1], track.waypointRotations[2], track.waypointRotations[3], track.waypointRotations[4] });
		Assert.Equal(new Vector3(2 * U, 0, -U), track.waypoints[3]);
	}
}
