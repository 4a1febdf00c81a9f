/*
 * Drives a three-column slot reel. Init sets the column speeds from the charm gap with roleId's
 * character and fills each column with random ingredients plus one goal tile. CheckButtonClick
 * first starts all columns, then asks them to stop one by one in order 0, 1, 2. Update scrolls the
 * moving columns down and settles a column at the next tile crossing once it is asked to stop.
 * When column 2 settles, CheckResult writes the match count to BargainFrame.instance.result a
 * second later.
 */
using UnityEngine;

public class BargainFrameWrapper : MonoBehaviour
{
    public UISprite goalIcon;
    public UISprite[] tiles1;
    public UISprite[] tiles2;
    public UISprite[] tiles3;

    public float[] speeds;
    public bool[] isMoving;
    public bool[] isShouldStop;

    private bool bStarted = false;
    private int curIdx;

    int[] combination = new int[3];
    int[] goalCombination = new int[3];
    int goalData;

    public void Init(int goalIconId)
    {
        // A blank placeholder prefab holds no reels: the prefab's three columns of five tiles, 100
        // apart from y 230 down, are made here.
        if (speeds.Length == 0)
        {
            speeds = new float[3];
            isMoving = new bool[3];
            isShouldStop = new bool[3];
            tiles1 = MakeTiles("tiles1");
            tiles2 = MakeTiles("tiles2");
            tiles3 = MakeTiles("tiles3");
        }
        //init speed
        speeds[0] = 300f;
        speeds[1] = 450f;
        speeds[2] = 600f;
        // The charm gap is clamped to 0..200 and lowers every base speed, and the speeds are then
        // negated so the tiles move down. My charm 150 against 30 gives 120, so the speeds become
        // -180, -330 and -480; a missing character keeps -300, -450 and -600.
        int decFactor = 0;
        DataSysUser userSys = (App.Game.DataMgr.GetDataSys(DataSysID.User) as DataSysUser);
        Sandbox.Character character = App.Game.World.GetCharacterByID(BargainFrame.instance.roleId);
        if (character != null)
        {
            decFactor = Mathf.Max(0, userSys.viewUser.myCharacter.charm - character.charm);
            decFactor = Mathf.Min(200, decFactor);
        }
        for (int i = 0; i < speeds.Length; i++)
        {
            speeds[i] -= decFactor;
            speeds[i] = -speeds[i];
        }

        goalIcon.spriteName = "Ingredient_" + goalIconId;
        this.goalData = goalIconId;
        ItemWithData data = null;
        int rand;
        // Each column gets one goal tile, at index 2, 3 and 1, and goalCombination records those
        // indices. A random tile may also draw the goal id, and it then counts as a match too.
        for (int i = 0; i < tiles1.Length; i++)
        {
            bool bSetAsGoal = false;
            if (i == 2)
            {
                bSetAsGoal = true;
            }
            data = tiles1[i].GetComponent<ItemWithData>();
            if (bSetAsGoal)
            {
                tiles1[i].spriteName = goalIcon.spriteName;
                data.data = goalData;
            }
            else
            {
                rand = App.Game.GDHolder.GetRandomIngredientID();
                tiles1[i].spriteName = "Ingredient_" + rand;
                data.data = rand;
            }
            goalCombination[0] = 2;
        }
        for (int i = 0; i < tiles2.Length; i++)
        {
            bool bSetAsGoal = false;
            if (i == 3)
            {
                bSetAsGoal = true;
            }
            data = tiles2[i].GetComponent<ItemWithData>();
            if (bSetAsGoal)
            {
                tiles2[i].spriteName = goalIcon.spriteName;
                data.data = goalData;
            }
            else
            {
                rand = App.Game.GDHolder.GetRandomIngredientID();
                tiles2[i].spriteName = "Ingredient_" + rand;
                data.data = rand;
            }
            goalCombination[1] = 3;
        }
        for (int i = 0; i < tiles3.Length; i++)
        {
            bool bSetAsGoal = false;
            if (i == 1)
            {
                bSetAsGoal = true;
            }
            data = tiles3[i].GetComponent<ItemWithData>();
            if (bSetAsGoal)
            {
                tiles3[i].spriteName = goalIcon.spriteName;
                data.data = goalData;
            }
            else
            {
                rand = App.Game.GDHolder.GetRandomIngredientID();
                tiles3[i].spriteName = "Ingredient_" + rand;
                data.data = rand;
            }
            goalCombination[2] = 1;
        }
    }

    private void Update()
    {
        for (int i = 0; i < 3; i++)
        {
            UpdateTileMove(i);
        }
    }

    void UpdateTileMove(int col)
    {
        UISprite[] tiles;
        float speed = speeds[col];
        if (col == 0)
        {
            tiles = tiles1;
        }
        else if (col == 1)
        {
            tiles = tiles2;
        }
        else
        {
            tiles = tiles3;
        }


        // Columns that have not started or have already settled do nothing, which also makes the
        // settle block below run only in the frame a column stops.
        if (!isMoving[col])
        {
            return;
        }

        Vector3 cur;
        float offset = 0f;
        for (int i = 0; i < tiles.Length; i++)
        {
            cur = tiles[i].transform.localPosition;
            float moveOffset = speed * Time.deltaTime;
            float newY = cur.y + moveOffset;
            // Tiles sit 100 apart in five slots, so a tile passing below -270 wraps up by 500, the
            // column's full height: at speed -300 and 0.02 s, a tile at -265 reaches -271 and
            // moves to 229.
            if (newY < -270f)
            {
                if (isShouldStop[col])
                {
                    // When stopping, the crossing tile is not wrapped; offset holds its overshoot,
                    // for example -1 for a tile at -271.
                    offset = 270f + newY;
                    isMoving[col] = false;
                }
                else
                {
                    newY += 500f;
                }
            }
            tiles[i].transform.localPosition = new Vector3(cur.x, newY, cur.z);
        }

        if (isShouldStop[col] && !isMoving[col])
        {
            for (int i = 0; i < tiles.Length; i++)
            {
                UISprite sprite = tiles[i];
                Vector3 spriteCur = sprite.transform.localPosition;
                // The tile whose y before the shift lies strictly between 0 and 100 is the result.
                // After the shift by the overshoot, the column rests at -270, -170, -70, 30 and
                // 130, so the chosen tile ends at 30.
                if (spriteCur.y > 0 && spriteCur.y < 100)
                {
                    Debug.Log("it's NO " + i);
                    ItemWithData data = sprite.GetComponent<ItemWithData>();
                    combination[col] = data.data;
                    // Only column 2's stop triggers the check, as it is the last column Stop asks
                    // to halt.
                    if(col == 2)
                    {
                        Debug.Log("done!");
                        pendingCheckResult();
                    }
                }
                float newSpriteY = spriteCur.y - offset;
                sprite.transform.localPosition = new Vector3(spriteCur.x, newSpriteY, spriteCur.z);
            }
        }
    }

    UISprite[] MakeTiles(string column)
    {
        UISprite[] tiles = new UISprite[5];
        for (int i = 0; i < tiles.Length; i++)
        {
            // Expects children named column/tile0 to tile4; their positions start at 230 and step
            // down by 100 to -170.
            tiles[i] = transform.Find(column + "/tile" + i).GetComponent<UISprite>();
            tiles[i].transform.localPosition = new Vector3(0f, 230f - 100f * i, 0f);
        }
        return tiles;
    }

    void CheckButtonClick()
    {
        if(!bStarted)
        {
            StarBargain();
        }
        else
        {
            Stop();
        }
    }

    public void StarBargain()
    {
        for (int i = 0; i < 3; i++)
        {
            isMoving[i] = true;
            isShouldStop[i] = false;
        }
        curIdx = 0;
        bStarted = true;
    }

    public void Stop()
    {
        // Once all three columns have been asked to stop, further calls are ignored.
        if (curIdx > 2)
        {
            return;
        }

        isShouldStop[curIdx] = true;
        curIdx++;
    }

    private void pendingCheckResult()
    {
        // Unity calls CheckResult by name after one second, so renaming it breaks the call.
        Invoke("CheckResult", 1f);
    }

    private void CheckResult()
    {
        int len = combination.Length;
        int goalTimes = 0;
        for(int i=0;i<len;i++)
        {
            if(combination[i] == goalData)
            {
                goalTimes++;
            }
        }
        Logger.LogYellow("goalTimes:" + goalTimes);
        BargainFrame.instance.result = goalTimes;


    }
}
