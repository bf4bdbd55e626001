/*
 * Holds the current level grid in static fields shared with other code, builds the scene objects
 * from it and answers tile queries. LoadFieldData reads a level from LevelsDatabase, mutated by
 * FieldMutator for repeat cycles, turns it into a two-dimensional array and hands it to the
 * instance. The editing methods InitEmpty, Resize and UpdateFieldTile change that same array and
 * then call BuildField, which destroys every child object and re-creates walls, hearts, start,
 * finish, ground and the surrounding planes. SpawnPlayer must run after BuildField, because
 * BuildField records where the Start tile is.
 */
using UnityEngine;
using System.Xml.Serialization;

//Ãåíåðàöèÿ ïîëÿ
public class FieldManager : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable; LoadFieldData goes through it, so it fails until a FieldManager has been
	/// enabled.
	/// </summary>
	public static FieldManager Instance;
   
	[Header("Player")]
	public Transform PlayerPrefab;

	[Header("Obstacles")]
	public Transform WallPrefab;
	public Transform GroundTilePrefab;
    public Transform WallPlanePrefab;

	[Header("Other")]
	public Transform HeartPrefab;
	public Transform StartPrefab;
	public Transform FinishPrefab;

	[Header("Colors")]
	public Color[] TileColors;
	/// <summary>
	/// Chosen anew on each BuildField; GroundTileScript reads it when a ground tile starts.
	/// </summary>
	public static Color currentTileColor;

	private static Vector2Int fieldSize;
	/// <summary>
	/// Static, so the grid outlives scene changes and LevelEditor reads it through GetFieldSize and
	/// GetFieldData; indexed [x, y] with 0 &lt;= x &lt; fieldSize.x.
	/// </summary>
	private static int[,] fieldData;

	private Vector2Int startPos;
	private Transform thisT;   // Transform ýòîãî îáúåêòà;
	private Transform startT;   // Transform ãåíåðèðóåìîãî îáúåêòà ñòàðòà;
	private Transform finishT;   // Transform ãåíåðèðóåìîãî îáúåêòà ôèíèøà;

	void OnEnable()
	{
	   Instance = this;
	   thisT = transform;
	}

	/// <summary>
	/// Stores the array by reference without rebuilding; callers invoke BuildField when the scene
	/// must reflect it.
	/// </summary>
	public void SetFieldData(int[,] data, Vector2Int size)
	{
		fieldSize = size;
		fieldData = data;
	}
    
	//Çàãðóçêà äàííûõ íåîáõîäèìîãî óðîâíÿ èç áàçû äàííûõ â ñîîòâåòñòâóþùèå ïåðåìåííûå
	public static void LoadFieldData()
	{
		int trueLevelIdx = Stats.Instance.level;
		int levelIdx = FieldMutator.TrueLevelIndex(trueLevelIdx);
		LevelData currentLevelData = LevelsDatabase.Instance.GetLevel(levelIdx);

		if (trueLevelIdx != levelIdx)
		{
			currentLevelData = FieldMutator.MutateField(trueLevelIdx, currentLevelData);
		}

		int sizeX = currentLevelData.SizeX;
		int sizeY = currentLevelData.SizeY;
		Vector2Int fieldSize = new Vector2Int(sizeX, sizeY);

		int[,] fieldData = new int[sizeX, sizeY];
		int[] levelData = currentLevelData.FieldData;
		for (int i = 0; i < sizeX; i++)
		{
			for (int j = 0; j < sizeY; j++)
			{
				// Level data is flat with x varying fastest: for SizeX 3, cell (1, 2) is element 1
				// + 2 * 3 = 7.
				fieldData[i, j] = levelData[i + j * sizeX];
			}
		}

		Instance.SetFieldData(fieldData, fieldSize);
	}

	public void InitEmpty(Vector2Int size)
	{
		// A zero size means keep the current dimensions and only blank the cells.
		if (size == Vector2Int.zero) size = fieldSize;

		int[,] fillData = new int[size.x, size.y];
		for (int i = 0; i < size.x; i++)
		{
			for (int j = 0; j < size.y; j++)
			{
				fillData[i, j] = 0;
			}
		}

		SetFieldData(fillData, size);

		BuildField();
	}

	//Ìåíÿåò ðàçìåð ïîëÿ
	public void Resize(Vector2Int newSize)
	{
		if (newSize == fieldSize) return;

		// Cells in the overlap of the old and new sizes keep their values and the rest start at 0;
		// resizing 8x8 to 5x10 copies a 5x8 block.
		int[,] newFieldData = new int[newSize.x, newSize.y];

		// íàõîäèì ïåðåñåêàþùèåñÿ ìåæäó ñîáîé ïëîùàäè;
		Vector2Int expandArea = new Vector2Int(Mathf.Min(newSize.x, fieldSize.x), Mathf.Min(newSize.y, fieldSize.y));

		// ïåðåíîñèì â íîâûé ìàññèâ äàííûå ò.î.;
		for (int i = 0; i < expandArea.x; i++)
		{
			for (int j = 0; j < expandArea.y; j++)
			{
				newFieldData[i, j] = fieldData[i, j];
			}
		}

		fieldSize = newSize;
		fieldData = newFieldData;

		BuildField();
	}

	//Îáíîâëåíèå ïîëÿ
	public void UpdateFieldTile(Vector2Int targetPos, int newValue)
	{
		// åñëè òî÷êà íàõîäèòñÿ âíå ïîëÿ;
		if (targetPos.x < 0 || targetPos.y < 0 || targetPos.x > fieldSize.x-1 || targetPos.y > fieldSize.y-1) return;

		// åñëè íîâûé ýëåìåíò ñîâïàäàåò ñ ïðåäûäóùèì;
		if (fieldData[targetPos.x, targetPos.y] == newValue) return;

		// åñëè ïûòàåìñÿ íà÷àòü/çàêîí÷èòü êà÷àòüñÿ â íåñêîëüêèõ ìåñòàõ;
		if (newValue == (int)TileType.Start || newValue == (int)TileType.Exit)
		{
			// Start and Exit must be unique, so every existing cell with that value is blanked
			// before the new one is written.
			for (int i = 0; i < fieldSize.x; i++)
			{
				for (int j = 0; j < fieldSize.y; j++)
				{
					if (fieldData[i,j] == newValue)
						fieldData[i,j] = (int)TileType.Empty;
				}
			}
		}

		fieldData[targetPos.x, targetPos.y] = newValue;

		// Every accepted edit rebuilds the whole scene rather than changing one object.
		BuildField();
	}

	//Ôóíêöèÿ ïîëíîé ïåðåñáîðêè ïîëÿ
	public void BuildField()
	{
		Instance.ClearField();
		// Reset so that a field without a Start tile spawns the player at (0, 0).
		startPos = Vector2Int.zero;

		if (TileColors.Length == 0)
		{
			currentTileColor = Color.white;
		}
		else
		{
			currentTileColor = TileColors[Random.Range(0, TileColors.Length)];
			// After a uniform pick, a further 45 percent chance forces the first colour; with four
			// colours it ends up chosen 0.45 + 0.55 / 4, about 0.59 of the time.
			if (Random.Range(0, 100) < 45)
				currentTileColor = TileColors[0];
		}

		// The loops add a one-tile margin: i - 1 and j - 1 run from -1 to size, and that outer
		// ring always becomes walls.
		int edgedWidth = fieldSize.x + 2;
		int edgedHeight = fieldSize.y + 2;

		for (int i = 0; i < edgedWidth; i++)
		{
			for (int j = 0; j < edgedHeight; j++)
			{
				Vector3 pos = TilePos(i - 1, j - 1);

				if (i == 0 || j == 0 || i == edgedWidth -1 || j == edgedHeight -1)
				{
					Instantiate(WallPrefab, pos, Quaternion.identity, thisT);
					continue;
				}
            
				// Values matching none of the cases, such as plain floor, create no object here.
				TileType tileType = (TileType)fieldData[i-1, j-1];
				switch (tileType)
				{
					case TileType.Wall:
					Instantiate(WallPrefab, pos, Quaternion.identity, thisT);
					break;
					case TileType.Hearth:
					Instantiate(HeartPrefab, pos, Quaternion.identity, thisT);
					break;
					case TileType.Start:
					// startT, finishT and startPos are reassigned only when such a tile exists, so
					// with several Start cells the last one scanned wins.
					startT = Instantiate(StartPrefab, pos, Quaternion.identity, thisT);
					startPos = new Vector2Int(i - 1, j - 1);
					break;
					case TileType.Exit:
					finishT = Instantiate(FinishPrefab, pos, Quaternion.identity, thisT);
					break;
					default:
					break;
				}
			}
		}

		// Ñïàâíèì ïîëå;
		Vector3 planePos = new Vector3((edgedWidth - 3) * 0.5f, 0f, (edgedHeight - 3) * 0.5f);
		// Centred on the field: for an 8x8 field edgedWidth is 10, so x = (10 - 3) * 0.5 = 3.5,
		// midway between tiles 0 and 7, and a scale of 10 spans the wall ring too.
		Transform plane = Instantiate(GroundTilePrefab, planePos, Quaternion.identity, thisT);
		plane.localScale = new Vector3(edgedWidth, 1f, edgedHeight);

        // Âûòàëêèâàåì íà îñòàëüíûå äåñêòîïû;
        SetPlanes();

		// The camera gets the field centre and the size without the wall ring.
		CameraController.Instance.SetCamera(planePos, fieldSize);
	}

    // Ðàçìåùàåò ïëîñêîñòè âîêðóã
    private void SetPlanes()
    {
        // Èíèöèàëèçèðóåì;
        Transform[] thisPlanes = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // Created at the origin and positioned by SetPlane; as children of this object they
            // are removed by ClearField with everything else.
            thisPlanes[i] = Instantiate(WallPlanePrefab, Vector3.zero, Quaternion.identity, thisT);
        }

        // Ðàçìåñòèì;
        int edgedWidth = fieldSize.x + 2;
        int edgedHeight = fieldSize.y + 2;

        // Extents come from the larger side, so the planes reach far past a narrow field as well
        // as a wide one.
        int maxPlaneSize = Mathf.Max(edgedHeight, edgedWidth);   // ìàêñèìàëüíûé ðàçìåð àáñòðàêòíîé ïëîñêîñòè, ê êîòîðîé íàäî îòòàëêèâàòüñÿ;

        // Âûãîíÿåì ïëîñêîñòè â çàâèñèìîñòè îò ðàçìåðà ðåàëüíîé;
        // ëåâàÿ;
        SetPlane(thisPlanes[0], new Vector2Int(-1, edgedHeight - 1), new Vector2Int(edgedWidth, maxPlaneSize * 2));
        // ïðàâàÿ;
        SetPlane(thisPlanes[1], new Vector2Int(edgedWidth - 1, -(maxPlaneSize + 1)), new Vector2Int(maxPlaneSize, edgedHeight + maxPlaneSize * 3));
        // âåðõíÿÿ;
        SetPlane(thisPlanes[2], new Vector2Int(-1, -(maxPlaneSize + 1)), new Vector2Int(edgedWidth, maxPlaneSize));
        // íèæíÿÿ;
        SetPlane(thisPlanes[3], new Vector2Int(-(maxPlaneSize + 1), -(maxPlaneSize + 1)), new Vector2Int(maxPlaneSize, edgedHeight + maxPlaneSize * 3));
    }
    /// <summary>
    /// Centres the plane on a rectangle of scale.x by scale.y tiles whose corner tile is zeroTile,
    /// at height 0.3; a corner at -1 with width 10 gives centre -1 + 4.5 = 3.5.
    /// </summary>
    private void SetPlane(Transform plane, Vector2Int zeroTile, Vector2Int scale)
    {
        plane.position = new Vector3(zeroTile.x + (scale.x - 1) * 0.5f, 0.3f, zeroTile.y + (scale.y - 1) * 0.5f);
        // With a mesh ten units across, the 0.1 factor makes the plane span exactly scale tiles.
        plane.localScale = new Vector3(scale.x, 1f, scale.y) * 0.1f;   // çàìåòèì, ÷òî  îíè âñå áîëüøå ñàìîãî ïîëÿ íà ðàçìåð ëèáî zeroTile, îëèáî 1, ïîýòîìó ïîìåøàòü íè÷åãî íå ìîãóò;
        // Reading material gives this renderer its own material instance, so each plane's texture
        // repeats once per tile independently of the others.
        plane.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(scale.x, scale.y));
    }

    /// <summary>
    /// Depends on BuildField having set startPos and startT; the Start marker is destroyed once the
    /// player stands on it.
    /// </summary>
    public void SpawnPlayer()
	{
		//Ñïàâí ïåðñîíàæà è ïåðåäà÷à êîîðäèíàòû ñòàðòîâîé òî÷êå
		Transform player = Instantiate(PlayerPrefab, TilePos(startPos.x, startPos.y), Quaternion.identity, thisT);
		player.GetComponent<PlayerController>().Init(startPos);

		// óäàëÿåì;
		if (startT)
			Destroy(startT.gameObject);
	}

	//Âîçðàùåíèå ïîçèöèè ýëåìåíòà òàáëèöû
	private Vector3 TilePos(int x, int y)
	{
		// One world unit per tile, laid out on the XZ plane at y = 0.
		return new Vector3(x, 0f, y);
	}

	// ôóíêöèÿ ïðîâåðêè íàõîæäåíèÿ ÷åãî-ëèáî âíóòðè ïîëÿ; åñëè ïåðåäàíî true, åñëè ïîïàäàåò â çàâèñèìîñòè îò èñõîäíîé ïðîãðàììû
	private bool InBorders(Vector2Int position)
	{
		return position.x >= 0 && position.y >= 0 && position.x <= fieldSize.x - 1 && position.y <= fieldSize.y - 1;
	}
	// ïðîâåðêà ÿâëÿåòñÿ ëè ïîçèöèÿ ñòåíîé; íà êðàé ñòåíó;
	public bool IsWall(Vector2Int position)
	{
		// Anything outside the grid counts as wall, so movement stops at the edge; the
		// short-circuit keeps the array from being indexed out of range.
		return !InBorders(position) || fieldData[position.x, position.y] == (int)TileType.Wall;
	}
	public bool IsFinish(Vector2Int position)
	{
		// A position outside the grid is never a finish.
		return InBorders(position) && fieldData[position.x, position.y] == (int)TileType.Exit;
	}

	//Î÷èùåíèå âñåãî ïîëÿ
	private void ClearField()
	{
		// Removes every child, including planes, ground and a spawned player; destruction is
		// deferred to the end of the frame, so iterating the children meanwhile works.
		foreach (Transform item in thisT)
		{
			Destroy(item.gameObject);
		}
	}

	public static Vector2Int GetFieldSize()
	{
		return fieldSize;
	}
	public static int[,] GetFieldData()
	{
		// Returns the live array, not a copy, so writes through it change the field without a
		// rebuild.
		return fieldData;
	}

	public Transform GetFinishTransform()
	{
		// Null until a field with an Exit tile has been built.
		return finishT;
	}
}
