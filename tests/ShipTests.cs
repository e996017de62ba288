/*
 * Plays a mission through the Run command strings (clicks, mouse positions, key and button
 * presses, frame steps) and checks ship selection, move orders, station building, fighter
 * targeting and camera panning. Each test starts from the mission launched in the constructor and
 * finds the player ship by the name Nave. The tests share no state beyond what that launch sets
 * up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShipTests : Play
{
    static GameObject Ship => GameObject.Find("Nave");

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from a freshly launched
    /// mission after one frame.
    /// </summary>
    public ShipTests()
    {
        Run("click ESCOLHER MISSÃO", "click Lançar missão", "frames 1");
    }

    /// <summary>
    /// Left click at a world point: moves the mouse there, then presses and releases button 0.
    /// </summary>
    static void Click(Vector3 point) => Run(MouseAt(point), "press 0", "release 0");

    [Fact]
    public void AClickSelectsLeftControlKeepsAndAClickElsewhereDrops()
    {
        var player = Ship.GetComponent<PlayerControl>();
        var marker = GameObject.Find("_obj_SelectionMarker").renderer;
        Click(Ship.transform.position);
        Assert.True(player.IsSelected());
        Assert.True(marker.enabled);
        // Holding LeftControl makes the click 100 units away keep the current selection instead of
        // clearing it.
        Run("key LeftControl");
        Click(Ship.transform.position + new Vector3(100, 0, 0));
        Run("unkey LeftControl");
        Assert.True(player.IsSelected());
        Click(Ship.transform.position + new Vector3(100, 0, 0));
        Assert.False(player.IsSelected());
        Assert.False(marker.enabled);
    }

    [Fact]
    public void ADraggedBoxSelectsTheShipItCovers()
    {
        var p = Ship.transform.position;
        // Drags from a corner 30 units off the ship on each axis to the opposite corner, so the
        // box encloses the ship; the box object must be gone after release.
        Run(MouseAt(p + new Vector3(-30, 0, 30)), "press 0", MouseAt(p + new Vector3(30, 0, -30)), "release 0");
        Assert.True(Ship.GetComponent<PlayerControl>().IsSelected());
        Assert.Empty(Named("SelectionBox(Clone)"));
    }

    [Fact]
    public void ARightClickSendsTheSelectedShipToThePoint()
    {
        Assert.Equal(10000, Ship.GetComponent<Spaceship>().speed);
        Click(Ship.transform.position);
        var target = Ship.transform.position + new Vector3(100, 0, 0);
        Run(MouseAt(target), "press 1", "release 1");
        // A move order to a point 100 units along +x turns the ship to about 90 degrees before any
        // frame passes; within 200 frames it must be within 80 units of the target.
        Assert.InRange(Ship.transform.eulerAngles.y, 89, 91);
        Run("frames 200");
        Assert.InRange(Vector3.Distance(Ship.transform.position, target), 0, 80);
    }

    [Fact]
    public void TheBuildMenuPlacesAStationThatGathersMoneyOnceBuilt()
    {
        Run("click Open build options", "click Build Station");
        var station = Named("Station(Clone)").Single().GetComponent<Spaceship>();
        Assert.Equal(0, Money);
        Assert.Equal(Factions.PLAYER, station.faction);
        Assert.Equal(SSstate.NULL, station.GetState());
        // The station starts in NULL state with money 0 and must turn ACTIVE within 60 frames.
        Assert.True(Until(() => station.GetState() == SSstate.ACTIVE, 60));
        Assert.Equal(50, station.health);
        int labelFrames = 0;
        // Over 130 frames money goes from 0 to 20, and a control titled 10 must show in more than
        // 40 of them.
        for (int i = 0; i < 130; i++)
        {
            Run("frames 1");
            if (Control("10") != null)
                labelFrames++;
        }
        Assert.Equal(20, Money);
        Assert.True(labelFrames > 40);
        // A second build request leaves just one station.
        Run("click Open build options", "click Build Station");
        Assert.Single(Named("Station(Clone)"));
    }

    [Fact]
    public void AFighterLocksTheNearestEnemyShipAndFiresAtIt()
    {
        var p = Ship.transform.position;
        var near = (GameObject)Object.Instantiate(Manager.enemy_list[0], p + new Vector3(25, 0, 0), Quaternion.identity);
        var far = (GameObject)Object.Instantiate(Manager.enemy_list[0], p + new Vector3(-45, 0, 0), Quaternion.identity);
        Run("frames 10");
        // Of two enemies 25 and 45 units away, the fighter and its first projectile must target
        // the nearer one; its shield drops below 10 within 50 frames while the farther one keeps
        // 10.
        Assert.Same(near, Get<GameObject>(Ship.GetComponent<Fighter>(), "target"));
        Assert.Same(near, Get<GameObject>(Named("Tiro(Clone)").First().GetComponent<Projectile>(), "target"));
        Assert.True(Until(() => near.GetComponent<Spaceship>().GetShield() < 10, 50));
        Assert.Equal(10, far.GetComponent<Spaceship>().GetShield());
    }

    [Fact]
    public void TheAxisMovesTheCamera()
    {
        var camera = Camera.main.transform;
        // Horizontal 1 for nine frames must bring the camera to x 20, and the Vertical pair brings
        // z to -2, both to three decimal places.
        Run("axis Horizontal 1", "frames 9", "axis Horizontal 0");
        Assert.Equal(20, camera.position.x, 3);
        Run("axis Vertical -1", "axis Vertical 0");
        Assert.Equal(-2, camera.position.z, 3);
    }
}
