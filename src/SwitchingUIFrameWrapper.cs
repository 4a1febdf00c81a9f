/*
 * Lays out a centred grid of copies of a sprite on a canvas for a transition effect. The cubes are
 * coloured as a checkerboard and start fully transparent. For each cube it precomputes a start
 * point, two target points and two delays, kept in parallel lists indexed by row * perRow +
 * column. GetDimension must run before CreateCubes, because CreateCubes uses the counts and start
 * corner it computes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchingUIFrameWrapper : MonoBehaviour
{
    public UIWidget myCanvas;
    public UISprite cubePrefab;
    private float canvas_width;
    private float canvas_height;
    private float cube_width;
    private float cube_height;

    private List<GameObject> cubes = new List<GameObject>();
    private int cube_count_per_row;
    private int cube_count_per_col;
    private float start_x;
    private float start_y;
    private float interval = 2;
    private float delay_interval = 0.02f;

    private List<Vector3> orgin_list = new List<Vector3>();
    private List<Vector3> dest1_list = new List<Vector3>();

    private List<Vector3> dest2_list = new List<Vector3>();

    private List<float> delay1_list = new List<float>();
    private List<float> delay2_list = new List<float>();
    private float max_delay1 = 0;
    private float max_delay2 = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Counts are floored, so any leftover space is split evenly on both sides. For example, a
    /// 1300-wide canvas with 62-wide cubes and a gap of 2 gives floor(1300 / 64) = 20 per row. That
    /// leaves 20 units spare, so start_x = -650 + 10 + 1 = -639.
    /// </summary>
    void GetDimension()
    {
        canvas_width = myCanvas.width;
        canvas_height = myCanvas.height;

        cube_width = cubePrefab.width;
        cube_height = cubePrefab.height;

        cube_count_per_row = Mathf.FloorToInt(canvas_width / (cube_width + interval));
        cube_count_per_col = Mathf.FloorToInt(canvas_height / (cube_height + interval));

        // 因为不够填充画布，我们需要计算这个画布在正中心的时候左上角坐标。刚好和NGUI的坐标系一一致
        start_x = -canvas_width * 0.5f + (canvas_width - cube_count_per_row * (cube_width + interval)) * 0.5f + interval * 0.5f;
        start_y = -canvas_height * 0.5f + (canvas_height - cube_count_per_col * (cube_height + interval)) * 0.5f + interval * 0.5f;
    }

    void CreateCubes()
    {
        float tempx = start_x;
        float tempy = start_y;

        // AllCountInGroup is static, so it holds the total cube count for every UIObjectFly, not
        // just for this grid.
        UIObjectFly.AllCountInGroup = cube_count_per_col * cube_count_per_row;
        cubes.Clear();
        orgin_list.Clear();
        dest1_list.Clear();
        dest2_list.Clear();

        delay1_list.Clear();
        delay2_list.Clear();

        for (int i = 0; i < cube_count_per_col; i++)
        {
            for (int j = 0; j < cube_count_per_row; j++)
            {
                tempx = start_x + j * (cube_width + interval) + cube_width * 0.5f;
                tempy = start_y + i * (cube_height + interval) + cube_height * 0.5f;

                int index = (i) * cube_count_per_row + j;

                GameObject newcube = NGUITools.AddChild(myCanvas.gameObject, cubePrefab.gameObject);
                // Every cube starts at the centre of the first cell, so the whole grid begins
                // stacked on one spot. The cubes spread out only when moved to their destinations.
                newcube.transform.localPosition = new Vector3(start_x + cube_width * 0.5f, start_y + cube_height * 0.5f, 0);
                newcube.name = "box_" + index.ToString();
                UIObjectFly flySrcipt = newcube.AddComponent<UIObjectFly>();
                flySrcipt.bDestoryAfterComplete = false;

                flySrcipt.delay_of_step_one = 0;

                Color color;
                // A cube is white when its row and column are both even or both odd, and yellow
                // otherwise, which gives a checkerboard.
                if (i % 2 == 0)
                {
                    if (j % 2 == 0)
                    {
                        color = Color.white;
                    }
                    else
                    {
                        color = Color.yellow;
                    }
                }
                else
                {
                    if (j % 2 == 0)
                    {
                        color = Color.yellow;
                    }
                    else
                    {
                        color = Color.white;
                    }
                }

                // Alpha is set to 0 so the cubes are invisible when created.
                color.a = 0;
                flySrcipt.SetColor(color);


                cubes.Add(newcube);
                orgin_list.Add(newcube.transform.localPosition);
                // dest1 keeps the starting x but uses the cube's row y, so the first step fans the
                // stack out vertically. dest2 is the cube's final cell.
                dest1_list.Add(new Vector3(start_x + cube_width * 0.5f, tempy, 0));
                dest2_list.Add(new Vector3(tempx, tempy, 0));



                // Step one is delayed by row only, and step two by row plus column, which gives a
                // diagonal wave. The max fields are overwritten on each pass and end at the last
                // cube's values, which are the largest. With 10 rows and 20 columns they end at
                // 0.18 and 0.56.
                delay1_list.Add(i * delay_interval);
                max_delay1 = i * delay_interval;

                delay2_list.Add(j * delay_interval + i * delay_interval);
                max_delay2 = j * delay_interval + i * delay_interval;
            }
        }

    }

    void FadeIn()
    {
    }

    void FadeOut()
    {
    }
}
