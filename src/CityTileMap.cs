/*
 * Lays out a city block on a staggered grid of sprite tiles. Each row sits half a sprite height
 * above the last, and alternate rows shift half a sprite width sideways. Start rebuilds the view
 * from CityBlockFrame.blockToShowDetail.buildings: road entries become road prefabs and record
 * their cells in roadTileCoords, and other entries become building prefabs with a cityBuilding2D
 * on their first child, collected in buildings and, for types above 3, in houses. CreateRoads and
 * CreateBuildings instead generate a layout and append each tile to that same list;
 * CreateBuildings skips road cells, so CreateRoads must run first. InitNPCResident then fills
 * houses with residents.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using Sandbox;

public class cityTileMap : MonoBehaviour
{
    public float startX;                // Set the starting position for the background. 
    public float startY;                // Set the starting position for the background. 

    /// <summary>
    /// Indexed by building type. A prefab's first child receives the cityBuilding2D, and its
    /// SpriteRenderer gets a seasonal sprite.
    /// </summary>
    public GameObject[] tilePrefabs;
    /// <summary>
    /// Indexed by road type: 0 for the descending lines of CreateRoads, 1 for the ascending lines,
    /// and 2 where an ascending tile lands on an existing road cell.
    /// </summary>
    public GameObject[] roadPrefabs;
    /// <summary>
    /// Tile size, multiplied by 0.01 to turn grid steps into world offsets.
    /// </summary>
    public int spriteWidth;
    public int spriteHeight;
    /// <summary>
    /// Grid size read only by the generators CreateRoads and CreateBuildings.
    /// </summary>
    public int row;
    public int col;

    public struct tileCoord
    {
        public int x;
        public int y;
    }

    private List<GameObject> tiles = new List<GameObject>();
    /// <summary>
    /// Cells occupied by roads, searched linearly by IsRoadCoord; Start does not clear this list.
    /// </summary>
    private List<tileCoord> roadTileCoords = new List<tileCoord>();
    /// <summary>
    /// Building components in creation order. houses holds the subset with types above 3, and
    /// houseIndex is a position in that subset.
    /// </summary>
    private List<cityBuilding2D> buildings = new List<cityBuilding2D>();
    private List<cityBuilding2D> houses = new List<cityBuilding2D>();

    // Use this for initialization.
    void Start() {
        // The cityBlock scene's map held one tile prefab per building type (a sprite whose first
        // child takes the building's script) and one per road type; a blank placeholder scene
        // holds none, so they are made here as children of the map.
        if (tilePrefabs.Length == 0) {
            // Prefabs are looked up by child name, so the map needs children tilePrefab0 up to one
            // below CityBuildingType.totalType, and roadPrefab0 to roadPrefab2.
            tilePrefabs = new GameObject[CityBuildingType.totalType];
            for (int i = 0; i < tilePrefabs.Length; i++) {
                tilePrefabs[i] = transform.Find("tilePrefab" + i).gameObject;
                new GameObject("building").transform.parent = tilePrefabs[i].transform;
            }
            roadPrefabs = new GameObject[3];
            for (int i = 0; i < roadPrefabs.Length; i++) {
                roadPrefabs[i] = transform.Find("roadPrefab" + i).gameObject;
            }
        }
        // Emptied so that houseIndex values restart at zero when the view is rebuilt.
        tiles.Clear();
        buildings.Clear();
        houses.Clear();
        CreateTilesByBlockData();
    }


    /// <summary>
    /// create City by save data.
    /// </summary>
    private void CreateTilesByBlockData() {

        // The season is read once and picks the suffix for every sprite.
        int curSeason = App.Game.World.GetCurrentSeason();

        // i is the entry's index in the block's list, roads included, and it becomes buildingIndex
        // below.
        for (int i = 0; i < CityBlockFrame.blockToShowDetail.buildings.Count; i++) {

            CityBuilding building = CityBlockFrame.blockToShowDetail.buildings[i];

            if (building.isRoad) {

                GameObject toclone2 = Instantiate(roadPrefabs[building.buildingType]);
                 SpriteRenderer spriteRenderer2 = toclone2.GetComponent<SpriteRenderer>();
               

                Sprite newsp = Resources.Load<Sprite>(GetRoadSpriteNameBySeason(curSeason, building.buildingType));
                spriteRenderer2.sprite = newsp;

                // Roads shift half a tile right when iii is non-zero, and buildings shift when it
                // is zero, matching how each generator stores row parity. Example: spriteWidth
                // 200, spriteHeight 100, start 0, and a road at x 3, y 5 with iii 1 gives (7,
                // 2.5).
                float ii2 = (building.iii == 0) ? 0 : (spriteWidth * 0.5f);
                float ww2 = startX + (spriteWidth * 0.01f) * building.x + ii2 * 0.01f;
                float hh2 = startY + spriteHeight * 0.01f * building.y * 0.5f;
                toclone2.transform.position = new Vector3(ww2, hh2, 0);
                toclone2.transform.parent = this.transform;
                toclone2.name = "road " + building.x + ", " + building.y;


                tileCoord coord = new tileCoord();
                coord.x = building.x;
                coord.y = building.y;

                // Type 0 roads are always recorded. Other types keep their saved sorting order and
                // are recorded only for new cells, so a crossing on an existing road adds no
                // duplicate.
                if (building.buildingType == 0) {
                    roadTileCoords.Add(coord);
                }
                else {
                    spriteRenderer2.sortingOrder = building.sortingOrder;
                    if (IsRoadCoord(building.x, building.y) == false) {
                        roadTileCoords.Add(coord);
                    }
                }

            }
            else {

                int buildingType = building.buildingType;
                bool bHouse = false;
                // Types above 3 count as houses, and only these are used by InitNPCResident.
                if (buildingType > 3) bHouse = true;

                GameObject toclone = Instantiate(tilePrefabs[buildingType]);
                SpriteRenderer spriteRenderer = toclone.GetComponent<SpriteRenderer>();

                spriteRenderer.sortingOrder = building.sortingOrder;

                Sprite newsp = Resources.Load<Sprite>(GetBuildingSpriteNameBySeason(curSeason, buildingType));
                spriteRenderer.sprite = newsp;

                float ii = (building.iii == 0) ? (spriteWidth * 0.5f) : 0;
                float ww = startX + (spriteWidth * 0.01f) * building.x + ii * 0.01f;
                float hh = startY + spriteHeight * 0.01f * building.y * 0.5f;
                toclone.transform.position = new Vector3(ww, hh, 0);
                toclone.transform.parent = this.transform;
                toclone.name = "tile " + building.x + ", " + building.y;


                // The component is added on the prefab's first child, so every building prefab
                // must have one.
                cityBuilding2D c2d = toclone.transform.GetChild(0).gameObject.AddComponent<cityBuilding2D>();
                
                c2d.buildingIndex = i;
                c2d.buildingInfo = building;

                if (bHouse) {
                    c2d.bHouse = true;
                    c2d.houseIndex = houses.Count;
                    houses.Add(c2d);
                }
                else {
                    c2d.bHouse = false;
                }

                buildings.Add(c2d);


            }

        }
    }

    /// <summary>
    /// Builds a Resources path from the type and season. Seasons 2, 3 and 4 add _summer, _fall or
    /// _winter, and any other season adds nothing. The number is type + 1, padded to two digits.
    /// Example: type 11 in season 3 gives City/building12_fall, and type 4 in season 1 gives
    /// City/building05.
    /// </summary>
    public string GetBuildingSpriteNameBySeason(int season, int buildingType) {

        string seasonStr = "";
        string strOut = "City/";
        switch (season) {
        case 2:
            seasonStr = "_summer";
            break;
        case 3:
            seasonStr = "_fall";
            break;
        case 4:
            seasonStr = "_winter";
            break;
        }

        int sptIndex = buildingType + 1;
        if (sptIndex < 10) {
            strOut += "building0" + sptIndex;
        }
        else {
            strOut += "building" + sptIndex;
        }
        strOut += seasonStr;

        return strOut;
    }

    /// <summary>
    /// Uses the same season suffixes as buildings, but the number always gets a 0 in front: road
    /// type 2 in season 4 gives City/road03_winter.
    /// </summary>
    public string GetRoadSpriteNameBySeason(int season, int roadType) {

        string seasonStr = "";
        string strOut = "City/";
        switch (season) {
        case 2:
            seasonStr = "_summer";
            break;
        case 3:
            seasonStr = "_fall";
            break;
        case 4:
            seasonStr = "_winter";
            break;
        }

        int sptIndex = roadType + 1;

        strOut += "road0" + sptIndex;

        strOut += seasonStr;

        return strOut;

    }

    /// <summary>
    /// create City road.
    /// </summary>
    private void CreateRoads() {

        // Generation starts a fresh road set. Each tile is also appended to the block's building
        // list, so CreateTilesByBlockData can rebuild it later.
        roadTileCoords.Clear();

        int i = 0;
        int j = 0;

        GameObject prefab = roadPrefabs[0];
        // The first pass draws descending diagonal lines six rows apart, one per i. Along a line,
        // each index step moves down one row, and every second step moves right one column; cells
        // outside 0..col or 0..row are skipped. Example: with row 10 and i 0, indices 0, 1 and 2
        // give cells (0,9), (0,8) and (1,7).
        for (i = col - 1; i >= -col; i--) {
            int index = 0;
            for (j = -row; j < row; j++) {

                int ww = index / 2;

                int hh = row - 1 - index - i * 6;

                if ((ww > col) || (hh < 0) || (hh > row)) {
                    index++;
                    continue;
                }

                // Odd indices are the half-tile-shifted cells, and this parity is saved as iii.
                int rem = index % 2;

                GameObject toclone = Instantiate(prefab);
                SpriteRenderer spriteRenderer = toclone.GetComponent<SpriteRenderer>();

                float ii = (rem == 0) ? 0 : (spriteWidth * 0.5f);
                float ww2 = startX + (spriteWidth * 0.01f) * ww + ii * 0.01f;
                float hh2 = startY + spriteHeight * 0.01f * hh * 0.5f;
                toclone.transform.position = new Vector3(ww2, hh2, 0);
                toclone.transform.parent = this.transform;
                toclone.name = "road " + ww + ", " + hh;


                tileCoord coord = new tileCoord();
                coord.x = ww;
                coord.y = hh;
                roadTileCoords.Add(coord);


                CityBuilding pBuilding = new CityBuilding();
                pBuilding.x = ww;
                pBuilding.y = hh;
                pBuilding.isRoad = true;
                pBuilding.buildingType = 0;
                pBuilding.iii = rem;
                CityBlockFrame.blockToShowDetail.buildings.Add(pBuilding);

                index++;
            }
        }
        prefab = roadPrefabs[1];
        // The second pass draws ascending lines with hh = 1 + index + 6i. A cell that already
        // holds a road becomes a crossing of type 2.
        for (i = col - 1; i >= -col; i--) {
            int index = 0;
            for (j = -row; j < row; j++) {

                int ww = index / 2;
                int hh = 1 + index + i * 6;

                if ((ww > col) || (hh > row) || (hh < 0)) {
                    index++;
                    continue;
                }

                int roadType = 1;
                //判断十字路口
                if (IsRoadCoord(ww, hh)) {
                    prefab = roadPrefabs[2];
                    roadType = 2;
                }
                else {
                    prefab = roadPrefabs[1];
                    roadType = 1;
                }

                int rem = index % 2;

                GameObject toclone = Instantiate(prefab);
                SpriteRenderer spriteRenderer = toclone.GetComponent<SpriteRenderer>();
                // Order is the current road count minus the position on the line, and it is saved
                // with the tile so that a rebuild restores it.
                spriteRenderer.sortingOrder = roadTileCoords.Count - index;

                float ii = (rem == 0) ? 0 : (spriteWidth * 0.5f);
                float ww2 = startX + (spriteWidth * 0.01f) * ww + ii * 0.01f;
                float hh2 = startY + spriteHeight * 0.01f * hh * 0.5f;
                toclone.transform.position = new Vector3(ww2, hh2, 0);
                toclone.transform.parent = this.transform;
                toclone.name = "road " + ww + ", " + hh;

                tileCoord coord = new tileCoord();
                coord.x = ww;
                coord.y = hh;
                // A crossing's cell is already listed, so only new cells are added.
                if (IsRoadCoord(ww, hh) == false) {
                    roadTileCoords.Add(coord);
                }


                CityBuilding pBuilding = new CityBuilding();
                pBuilding.x = ww;
                pBuilding.y = hh;
                pBuilding.isRoad = true;
                pBuilding.buildingType = roadType;
                pBuilding.iii = rem;
                pBuilding.sortingOrder = spriteRenderer.sortingOrder;
                CityBlockFrame.blockToShowDetail.buildings.Add(pBuilding);

                index++;
            }
        }
    }

    /// <summary>
    /// Linear scan over all recorded road cells; returns false when none match.
    /// </summary>
    private bool IsRoadCoord(int x, int y) {
        bool b = false;
        for (int i = 0; i < roadTileCoords.Count; i++) {

            tileCoord coord = roadTileCoords[i];
            if ((coord.x == x) && (coord.y == y)) {
                b = true;
                break;
            }
        }

        return b;
    }

    /// <summary>
    /// create City building.
    /// </summary>
    private void CreateBuildings() {
        // count numbers the placed buildings, so each later tile gets a lower sorting order,
        // starting below row*col.
        int count = 0;
        int i, j;
        for (i = 0; i < row; i++) {
            int rem = i % 2;

            for (j = 0; j < col; j++) {


                if (IsRoadCoord(j, i)) continue;

                // Interior cells pick a type from 2 up to the last prefab. Cells in the outer
                // column on each side and in the two outer rows at top and bottom pick type 0 or
                // 1, so border cells are never houses.
                int rand = Random.Range(2, tilePrefabs.Length);
                bool bHouse = false;
               
                if (j < 1 || j > col - 2 || i < 2 || i > row - 3) rand = Random.Range(0, 2);
                if (rand > 3) bHouse = true;

                GameObject toclone = Instantiate(tilePrefabs[rand]);
                SpriteRenderer spriteRenderer = toclone.GetComponent<SpriteRenderer>();
                spriteRenderer.sortingOrder = row * col - count;


                // Even rows shift half a tile right; the row parity is saved as iii so that a
                // rebuild positions the tile the same way.
                float ii = (rem == 0) ? (spriteWidth * 0.5f) : 0;
                float ww = startX + (spriteWidth * 0.01f) * j + ii * 0.01f;
                float hh = startY + spriteHeight * 0.01f * i * 0.5f;
                toclone.transform.position = new Vector3(ww, hh, 0);
                toclone.transform.parent = this.transform;
                toclone.name = "tile " + j + ", " + i;


                cityBuilding2D c2d = toclone.transform.GetChild(0).gameObject.AddComponent<cityBuilding2D>();
                // This is an index into the component list, whereas CreateTilesByBlockData uses
                // the index in the block list.
                c2d.buildingIndex = buildings.Count;

                if (bHouse) {
                    c2d.bHouse = true;
                    c2d.houseIndex = houses.Count;
                    houses.Add(c2d);
                }
                else {
                    c2d.bHouse = false;
                }

                buildings.Add(c2d);


                CityBuilding pBuilding = new CityBuilding();
                pBuilding.x = j;
                pBuilding.y = i;
                pBuilding.isRoad = false;
                pBuilding.buildingType = rand;
                pBuilding.iii = rem;
                pBuilding.sortingOrder = spriteRenderer.sortingOrder;
                CityBlockFrame.blockToShowDetail.buildings.Add(pBuilding);


                count++;
            }
        }

        UnityEngine.Debug.Log(count + " tile created");
    }


    /// <summary>
    /// 区块生成时初始化居民的住所
    /// </summary>
    public void InitNPCResident() {

        // Needs houses to be filled already, so it must be called after Start has built the tiles.
        if (CityBlockFrame.blockToShowDetail != null) {

            int count = 0;

            for (int i = 0; i < houses.Count; i++) {

                cityBuilding2D house = houses[i];

                // maxNum is 0 or 1, because the integer upper bound is exclusive.
                int maxNum = Random.Range(0, 2);
                int index = 0;
                // Each resident without a home (buildingID below 0) is placed here until the tally
                // passes maxNum, and a spouse joins the same house and also counts. Example:
                // maxNum 0 stops after the first resident, or after that resident and a spouse;
                // maxNum 1 takes two single residents.
                for (int j = 0; j < CityBlockFrame.blockToShowDetail.residentList.Count; j++) {

                    int charID = CityBlockFrame.blockToShowDetail.residentList[j];
                    Sandbox.Character c = App.Game.World.GetCharacterByID(charID);

                    if (c.homeLocation.buildingID < 0) {
                        c.homeLocation.buildingID = house.buildingIndex;
                        Logger.Log(c.GetFullName() + " 住在 " + house.buildingIndex);

                        index++;

                        count++;


                        if (c.Spouse != null) {

                            c.Spouse.homeLocation.buildingID = house.buildingIndex;
                            index++;

                            count++;

                            Logger.Log(c.Spouse.GetFullName() + " 住在 " + house.buildingIndex);
                        }


                        if (index > maxNum) break;
                    }

                }
            }


            // Logs how many residents were housed against the block's resident total.
            Logger.Log("安排居所的NPC数量" + count + " / " + CityBlockFrame.blockToShowDetail.residentList.Count);
        }
    }



    public void RefreshTiles() {

        // Houses are also in buildings, so each tile component is refreshed once.
        foreach (cityBuilding2D b in buildings) {

            b.Refresh();
        }

    }

    public cityBuilding2D GetHouseByType(int type) {


        // Returns the first house whose saved type matches, or null if none does.
        cityBuilding2D result = null;
        foreach (cityBuilding2D c in Houses) {

            if (c.buildingInfo.buildingType == type) {
                result = c;
                break;

            }
        }

        return result;
    }


    /// <summary>
    /// Returns the live list, so callers see, and can change, the map's own collection.
    /// </summary>
    public List<cityBuilding2D> Houses {
        get { return houses; }
    }

    public List<cityBuilding2D> Buildings {
        get { return buildings; }
    }
}
