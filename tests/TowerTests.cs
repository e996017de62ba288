/*
 * Starts a NORMAL game and checks the tower menu, placement on the grid tile at (-75, 0, 75), kill
 * rewards, enemy shields and the slowing tower. Tests drive input through Run command strings,
 * then read money, the interface state and the manager's fields. Tile finds the building object
 * under that tile so the tests can check that it becomes unbuildable once a tower sits on it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests : Play
{
    /// <summary>
    /// ground lies 200 units beyond tile along z, at a point where the tests expect placement to be
    /// refused.
    /// </summary>
    static readonly Vector3 tile = new Vector3(-75, 0, 75), ground = new Vector3(-75, 0, 275);

    static Building Tile => Named("Building(Clone)").Single(g => g.transform.position.x == -75 && g.transform.position.z == 75).GetComponent<Building>();

    /// <summary>
    /// Shared setup for the combat tests: picks a tower, drops it on the tile and starts the first
    /// wave.
    /// </summary>
    static void PlaceAndBegin(string tower)
    {
        StartGame("NORMAL");
        Run("click " + tower, MouseAt(tile), "press 0", "release 0", "click BEGIN NEXT WAVE");
    }

    [Fact]
    public void MenuShowsEachTowerWithItsCostAndOnlyPicksUpWhatMoneyPays()
    {
        StartGame("NORMAL");
        string[] names = { "ATIRADORA", "EXPLOSIVA", "MATADORA", "DEBILITADORA", "DEFENSORA", "DESTRUIDORA" };
        // Each button's tooltip holds its cost, in the same order as names.
        Assert.Equal(new[] { "100", "150", "200", "120", "250", "1000" }, names.Select(n => Control(n).tooltip));
        var button = Control("MATADORA").rect;
        // Turns the button rect into a mouse point 10 units inside its corner, negating y for z;
        // hovering must show a control titled with the cost 200.
        Run(MouseAt(new Vector3(button.x + 10 - 512, 0, 384 - button.y - 10)));
        Assert.NotNull(Control("200"));
        // DESTRUIDORA at 1000 is unaffordable, so nothing is picked up and the state stays
        // POS_INI; ATIRADORA at 100 is picked up.
        Run("click DESTRUIDORA");
        Assert.Equal(IState.POS_INI, State);
        Assert.Empty(Named("DESTRUIDORA(Clone)"));
        Run("click ATIRADORA");
        Assert.Equal(IState.POS_TOW, State);
        Assert.Single(Named("ATIRADORA(Clone)"));
    }

    [Fact]
    public void PlacingSnapsOnAFreeTilePaysActivatesAndRaisesTheNextCost()
    {
        StartGame("NORMAL");
        Run("click ATIRADORA", MouseAt(tile));
        var tower = Named("ATIRADORA(Clone)").Single().GetComponent<Tower>();
        // Hovering the tile snaps the tower onto it at height 50 and enables building; hovering
        // ground disables it and, after a frame, tints it with disabled_color.
        Assert.Equal(new Vector3(-75, 50, 75), tower.transform.position);
        Assert.Equal(TOWstate.BUILD_EN, tower.GetState());
        Run(MouseAt(ground));
        Assert.Equal(TOWstate.BUILD_DIS, tower.GetState());
        Run("frames 1");
        Assert.Equal(tower.disabled_color, tower.renderer.material.color);
        Run(MouseAt(tile), "press 0", "release 0");
        // Placing pays 100, leaving 500, marks the tile unbuildable, counts one tower in
        // towers_built[0] and raises the next ATIRADORA cost to 120.
        Assert.Equal(500, Money);
        Assert.Equal(TOWstate.ACTIVE, tower.GetState());
        Assert.False(Tile.buildable);
        Assert.Equal(1, Get<int[]>(Manager, "towers_built")[0]);
        Assert.Equal("120", Control("ATIRADORA").tooltip);

        // A second tower on the occupied tile is neither placed nor paid for and stays held; a
        // right click cancels it, leaving one tower and money unchanged.
        Run("click ATIRADORA", MouseAt(tile), "press 0", "release 0");
        Assert.Equal(500, Money);
        Assert.Equal(IState.POS_TOW, State);
        Run("press 1", "release 1");
        Assert.Equal(IState.POS_INI, State);
        Assert.Single(Named("ATIRADORA(Clone)"));
        Assert.Equal(500, Money);
    }

    [Fact]
    public void APlacedTowerKillsEnemiesAndEachKillPays()
    {
        PlaceAndBegin("ATIRADORA");
        Assert.True(Until(() => State == IState.POS_INI));
        // The formula takes five enemies per wave, each leaked one costing 10 life: with
        // STARTING_LIFE 80, two leaked, three were killed and money must be 530.
        int killed = 5 - (100 - Manager.STARTING_LIFE) / 10;
        Assert.True(killed > 0);
        Assert.Equal(500 + 10 * killed, Money);
    }

    [Fact]
    public void ShieldTakesHitsBeforeHealthAndComesBackAfterFiveSeconds()
    {
        StartGame("NORMAL");
        Run("click BEGIN NEXT WAVE");
        // Waits up to 100 frames for the first enemy, then reads it after one more frame.
        Until(() => Named("mosca(Clone)").Any(), 100);
        Run("frames 1");
        var enemy = Named("mosca(Clone)").Single().GetComponent<Spaceship>();
        // Damage of 10 empties the shield and leaves health at 20; the next 5 goes to health.
        enemy.DealDamage(10);
        Assert.Equal(0, enemy.GetShield());
        Assert.Equal(20, enemy.health);
        enemy.DealDamage(5);
        Assert.Equal(15, enemy.health);
        // The shield is still 0 after 245 frames and back to 1 after 10 more.
        Run("frames 245");
        Assert.Equal(0, enemy.GetShield());
        Run("frames 10");
        Assert.Equal(1, enemy.GetShield());
    }

    [Fact]
    public void DebilitadoraSlowsAnEnemyForAWhile()
    {
        PlaceAndBegin("DEBILITADORA");
        Assert.True(Until(() => Engine.objects.Any(g => g.GetComponent<SpeedEffect>())));
        // The first object carrying a SpeedEffect is the slowed enemy; one frame later its speed
        // is halved from 50000 to 25000, and it returns to 50000 once the effect is removed within
        // 150 frames.
        var enemy = Engine.objects.First(g => g.GetComponent<SpeedEffect>()).GetComponent<Spaceship>();
        Run("frames 1");
        Assert.Equal(25000, enemy.speed);
        Assert.True(Until(() => !enemy.GetComponent<SpeedEffect>(), 150));
        Assert.Equal(50000, enemy.speed);
    }
}
