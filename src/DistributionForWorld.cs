/*
 * Builds a demo board game in Unity. On Awake it fills 80 map squares laid around the edge of a
 * square, one config per city square and a single city. It then instantiates a grid prefab for
 * each square and a player prefab on the city's starter square. An on-screen Go button rolls a
 * die, and Update then moves the player one square every half second until the roll is used up,
 * while a toggle picks which way round the ring it goes. The setup steps must run in order because
 * each one reads what an earlier one filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A board square's id and its position on the ground plane; posY is used as the world z coordinate
/// when squares and the player are placed.
/// </summary>
public class DFWMapGridConfig
{
    public int id;
    public int posX;
    public int posY;
}

public class DFWCityGridConfig
{
    public int id;
    public int cityId;
    public int index;
    public int basicEventId;
    public int basicIcon;
    public bool bTriggerByPass;
}

public class DFWCityGrid
{
    public int id;
    public DFWCityGridConfig config;
    public int basicEventParam;
    public int additionalEventId;
    public int additionalEventParam;
}

public class DFWCityConfig
{
    public int id;
    public string name;
    public int starterGridIndex;
    public int style;  
}
public class DFWCity
{
    public DFWCityConfig config;
    public float cityProgress;
    public float[] landMarkProgress = new float[4];

    public List<DFWCityGrid> grids = new List<DFWCityGrid>();
}

public class DFWCityStatus
{
    public int index;
    public int bCompleted;
}

public class DFWMgr : MonoBehaviour
{
    public DFWCity currentCity;
    public List<DFWCityStatus> myCities = new List<DFWCityStatus>();
    /// <summary>
    /// Read on every step, so toggling it mid-move turns the remaining steps around; true steps to
    /// the lower index.
    /// </summary>
    public bool bMoveClockwise = true;
    public int shieldLeft;
    /// <summary>
    /// Index into mapGridConfs of the player's current square, 0 to 79 once the board is built.
    /// </summary>
    public int playerGridIdx;
    public int diceLeft = 50;

    List<DFWMapGridConfig> mapGridConfs = new List<DFWMapGridConfig>();
    List<DFWCityGridConfig> cityGridConfs = new List<DFWCityGridConfig>();

    DFWCityConfig cityConf;
    GameObject playerGO;

    /// <summary>
    /// bMoving gates Update and the Go button, moveStepLeft counts the steps still to take, and
    /// timeWhileMoving gathers frame time toward the next step.
    /// </summary>
    bool bMoving = false;
    int moveStepLeft;
    const float movingStepInterval = 0.5f;
    float timeWhileMoving = 0;
    void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        // The order is required: the city indexes the 80 city-square configs, the map reads
        // mapGridConfs, and the player reads the city's starter index and a map square's position.
        CreateFakeConfigData();
        CreateFakeCity();
        CreateFakeMap();
        CreateFakePlayer();
    }

    void CreateFakePlayer()
    {
        GameObject tplGO = Resources.Load("DFW/player") as GameObject;
        // Resources.Load gives null when no asset exists at that path under a Resources folder,
        // and the player is then not created.
        if(tplGO == null)
        {
            Debug.Log("player prefab is null!");
            return;
        }
        playerGO = GameObject.Instantiate(tplGO);
        // Starter index 0 picks the map square at (-10, -10).
        playerGridIdx = currentCity.config.starterGridIndex;
        SetPlayerToDestPos();
    }

    void CreateFakeMap()
    {
        GameObject tplGO = Resources.Load("DFW/grid") as GameObject;
        if (tplGO == null)
        {
            Debug.Log("grid prefab is null!");
            return;
        }
        GameObject mapGridGO = new GameObject();
        mapGridGO.name = "mapGrids";
        // Child names run from 1 to 80, one above each config's 0-based id.
        int i = 1;
        foreach (DFWMapGridConfig it in mapGridConfs)
        {
            GameObject realGO = GameObject.Instantiate(tplGO);
            realGO.transform.parent = mapGridGO.transform;
            realGO.transform.localPosition = new Vector3(it.posX, 0, it.posY);
            realGO.name = i.ToString();
            i++;
        }
    }

    void CreateFakeCity()
    {
        int i = 0;
        for(i = 0; i < 80; i++)
        {
            // Pairs each of the 80 city-square configs with event values: basic param 100 and
            // additional event -1 with param 0; cityGridConfs must already hold 80 entries or the
            // indexer throws.
            DFWCityGrid g = new DFWCityGrid();
            g.id = i;
            g.config = cityGridConfs[i];
            g.basicEventParam = 100;
            g.additionalEventId = -1;
            g.additionalEventParam = 0;
        }
        currentCity = new DFWCity();
        currentCity.config = cityConf;
    }

    void CreateFakeConfigData()
    {
        int i = 0;

        // The ring's corner is (-10, -10) and each side spans 20 steps of 1 unit, so the four
        // loops trace the perimeter of a 21-by-21 square in 80 squares.
        int bottomLeftPosX = -10;
        int bottomLeftPosY = -10;

        int stepInteval = 1;

        int gridId = 0;

        //LineX
        for(i = 0; i < 20; i++)
        {
            // Bottom edge: ids 0 to 19, x from -10 to 9 at y -10.
            DFWMapGridConfig g = new DFWMapGridConfig();
            g.id = gridId;
            g.posX = bottomLeftPosX + i * stepInteval;
            g.posY = bottomLeftPosY;
            gridId++;
            mapGridConfs.Add(g);
        }
        //lineY
        for (i = 0; i < 20; i++)
        {
            // Right edge: ids 20 to 39, x 10, y from -10 to 9.
            DFWMapGridConfig g = new DFWMapGridConfig();
            g.id = gridId;
            g.posX = bottomLeftPosX + 20* stepInteval;
            g.posY = bottomLeftPosY + i*stepInteval;
            gridId++;
            mapGridConfs.Add(g);
        }
        //lineX
        for (i = 0; i < 20; i++)
        {
            // Top edge: ids 40 to 59, x from 10 down to -9 at y 10.
            DFWMapGridConfig g = new DFWMapGridConfig();
            g.id = gridId;
            g.posX = bottomLeftPosX +(20-i) * stepInteval;
            g.posY = bottomLeftPosY + 20 * stepInteval;
            gridId++;
            mapGridConfs.Add(g);
        }
        //lineY
        for (i = 0; i < 20; i++)
        {
            // Left edge: ids 60 to 79, x -10, y from 10 down to -9, so id 79 sits beside id 0 and
            // the ring closes.
            DFWMapGridConfig g = new DFWMapGridConfig();
            g.id = gridId;
            g.posX = bottomLeftPosX;
            g.posY = bottomLeftPosY + (20-i)*stepInteval;
            gridId++;
            mapGridConfs.Add(g);
        }
        cityConf = new DFWCityConfig();
        cityConf.id = 1;
        cityConf.name = "Dalian";
        cityConf.starterGridIndex = 0;
        cityConf.style = 0;

        // One city-square config per map square, all in city 1 with event 1 and icon 1.
        for(i = 0; i < 80; i++)
        {
            DFWCityGridConfig g = new DFWCityGridConfig();
            g.id = i;
            g.index = i;
            g.cityId = cityConf.id;
            g.basicEventId = 1;
            g.basicIcon = 1;
            g.bTriggerByPass = false;
            cityGridConfs.Add(g);
        }
    }

    public void RollDice()
    {
        // The int overload of Random.Range excludes its maximum, so the roll is 1 to 6.
        int diceNum = UnityEngine.Random.Range(1,7);
        Debug.Log("dice: " + diceNum);

        moveStepLeft = diceNum;
        PlayerMove();
    }
    public void PlayerMove()
    {
        // Only arms the timer; Update takes the steps, the first one once more than half a second
        // has passed.
        bMoving = true;
        timeWhileMoving = 0;
    }

    void Move()
    {
        // Clockwise steps to the lower index and wraps from 0 to the last square, 79;
        // counterclockwise wraps from 79 to 0. For example, at 2 with a roll of 4 clockwise, the
        // player visits 1, 0, 79 and 78.
        int step = bMoveClockwise ? -1 : 1;
        int nextIdx = playerGridIdx + step;
        if(bMoveClockwise)
        {
            if( nextIdx < 0)
            {
                nextIdx = mapGridConfs.Count - 1;
            }
        }
        
        else
        {
            if( nextIdx >= mapGridConfs.Count)
            {
                nextIdx = 0;
            }
        }
        playerGridIdx = nextIdx;
        moveStepLeft--;
        SetPlayerToDestPos();

        // RollDice sets moveStepLeft to 1 or more and each step takes one off, so it reaches 0
        // exactly on the last step.
        if(moveStepLeft == 0)
        {
            StopMove();
        }
    }

    void StopMove()
    {
        bMoving = false;
    }

    void SetPlayerToDestPos()
    {
        DFWMapGridConfig g = mapGridConfs[playerGridIdx];
        // Lifts the player half a unit above the square and maps posY to world z.
        playerGO.transform.position = new Vector3(g.posX,0.5f,g.posY);
    }

    void Update()
    {
        if(bMoving)
        {
            timeWhileMoving += Time.deltaTime;
            if( timeWhileMoving > movingStepInterval)
            {
                Move();
                // Resetting to 0 drops any time past the interval, so steps are at least half a
                // second apart.
                timeWhileMoving = 0;
            }
        }
    }

    void OnGUI()
    {
        if(!bMoving)
        {
            // The Go button is hidden while moving, so a new roll can't overwrite moveStepLeft
            // mid-move.
            if (GUI.Button(new Rect(0, 0, 100, 50), "Go!"))
            {
                RollDice();
            }
        }
        string btnStr = bMoveClockwise ? "CW" : "CCW";
        if (GUI.Button(new Rect(120, 0, 100, 50), btnStr))
        {
            bMoveClockwise = !bMoveClockwise;
        }

        if (bMoving)
        {
            // Centres a 30-pixel label showing the steps still to take.
            int x = (Screen.width - 30) / 2;
            int y = (Screen.height - 30) / 2;
            GUI.Label(new Rect(x, y, 30, 30), moveStepLeft.ToString());
        }
    }
}
