/*
 * Builds the level layout once, in Awake, from a 12-row by 10-column grid of codes. Each code
 * places a prefab on a 50-unit grid: 1 is a building, 2 to 5 are arrows rotated to point right,
 * down, left and up, 6 is the start, 7 is the end and 0 leaves the cell empty. Rows run toward
 * negative z and columns toward positive x.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelBuilder : MonoBehaviour
{
    public GameObject building;
    public GameObject right_arrow;
    public GameObject left_arrow;
    public GameObject up_arrow;
    public GameObject down_arrow;
    public GameObject start;
    public GameObject end;

    /// <summary>
    /// Indexed as positions[row][column]. Awake loops over exactly 12 rows of 10 entries, so the
    /// grid must keep that size.
    /// </summary>
    public int[][] positions;

    public LevelBuilder()
    {
        positions = new int[][] {
            new int[] {0,6,0,0,0,0,0,0,0,0},
            new int[] {1,3,1,1,0,0,0,0,0,0},
            new int[] {1,0,1,1,1,1,1,1,1,1},
            new int[] {1,2,0,0,0,0,0,0,3,1},
            new int[] {1,1,1,1,1,1,1,1,0,1},
            new int[] {1,1,1,3,0,0,0,0,4,1},
            new int[] {0,1,3,4,1,1,1,1,1,1},
            new int[] {1,1,0,1,1,1,1,1,1,1},
            new int[] {1,1,2,0,0,0,0,0,3,1},
            new int[] {0,1,1,1,1,1,1,1,0,1},
            new int[] {0,0,1,0,0,1,0,1,3,1},
            new int[] {0,0,0,0,0,0,0,0,7,0}
        };
    }

    public virtual void Awake()
    {
        // Offsets shift the grid so that cell (0,0) sits at x = -225, z = 275. For example, the
        // start cell at row 0, column 1 lands at x = 50 - 225 = -175, z = 275.
        int z_offset = 275;
        int x_offset = 225;

        for (int p = 0; p < 12; p++)
        {
            for (int q = 0; q < 10; q++)
            {
                if (positions[p][q] == 1)
                {
                    // Buildings are placed at height 35, while arrows, start and end are placed at
                    // 25.
                    Instantiate(building, new Vector3(q * 50 - x_offset, 35, z_offset - p * 50), Quaternion.identity);
                }
                else if (positions[p][q] == 2)
                {
                    GameObject arrow = (GameObject)Instantiate(right_arrow, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                    // Every arrow is first tipped 90 degrees on x, then turned about y by 0, 90,
                    // 180 or 270 degrees depending on its direction.
                    arrow.transform.Rotate(90, 0, 0);
                }
                else if (positions[p][q] == 3)
                {
                    GameObject arrow = (GameObject)Instantiate(down_arrow, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                    arrow.transform.Rotate(90, 90, 0);
                }
                else if (positions[p][q] == 4)
                {
                    GameObject arrow = (GameObject)Instantiate(left_arrow, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                    arrow.transform.Rotate(90, 180, 0);
                }
                else if (positions[p][q] == 5)
                {
                    GameObject arrow = (GameObject)Instantiate(up_arrow, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                    arrow.transform.Rotate(90, 270, 0);
                }
                else if (positions[p][q] == 6)
                {
                    Instantiate(start, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                }
                else if (positions[p][q] == 7)
                {
                    Instantiate(end, new Vector3(q * 50 - x_offset, 25, z_offset - p * 50), Quaternion.identity);
                }
            }
        }
    }

    public virtual void Update()
    {
    }
}
