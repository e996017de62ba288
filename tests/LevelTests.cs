/*
 * Launches the mission from the menu, then checks each grid code from 1 to 7 against the clones of
 * the matching prefab, at the places LevelBuilder's positions grid gives them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void LevelBuilderLaysTilesArrowsStartAndEndFromItsGrid()
    {
        Run("click ESCOLHER MISSÃO", "click Lançar missão");
        var grid = GameObject.Find("LevelBuilder").GetComponent<LevelBuilder>().positions;
        string[] names = { null, "Building", "RightArrow", "DownArrow", "LeftArrow", "UpArrow", "Start", "End" };
        for (int code = 1; code < names.Length; code++)
        {
            var placed = Named(names[code] + "(Clone)").Select(g => g.transform.position).ToList();
            // Row p and column q of the 12 by 10 grid give x = q*50 - 225 and z = 275 - p*50, with
            // y 35 for code 1 and 25 otherwise. For example, row 0, column 1 gives (-175, 25,
            // 275), the Start position asserted below. Cells holding 0 are not checked.
            var expected = Enumerable.Range(0, 12).SelectMany(p => Enumerable.Range(0, 10).Where(q => grid[p][q] == code)
                .Select(q => new Vector3(q * 50 - 225, code == 1 ? 35 : 25, 275 - p * 50))).ToList();
            // List equality also compares order, so the clones must be listed in the grid's
            // row-by-row, left-to-right order.
            Assert.Equal(expected, placed);
        }
        Assert.Equal(new Vector3(-175, 25, 275), GameObject.FindWithTag("Start").transform.position);
        Assert.Equal(new Vector3(175, 25, -275), GameObject.FindWithTag("End").transform.position);
    }
}
