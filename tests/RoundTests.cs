/*
 * Plays rounds from the difficulty choice on, reading the GameManager's money, state, life and
 * wave fields through Play, along with the drawn controls, the mosca(Clone) objects and the
 * console and log output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Play
{
    [Fact]
    public void NormalAddsItsMoneyBeforeTheRoundIsLoggedAndShowsRoundOne()
    {
        StartGame("NORMAL");
        // NORMAL leaves 600, while the theory below expects 700 for EASY and 500 for HARD.
        Assert.Equal(600, Money);
        Assert.NotNull(Control("RECURSOS : 600"));
        Assert.Equal(5, GUI.controls.Count(c => c.text == "mosca"));
        // Both lines are already on the console after the difficulty click, before any wave is
        // begun.
        Assert.Contains("WAVE 1 START", output.ToString());
        Assert.Contains("Current money: 600", output.ToString());
    }

    [Theory]
    [InlineData("EASY", 700, 16, 12)]
    [InlineData("HARD", 500, 24, 8)]
    public void EasyAndHardAddTheirMoneyAndAdjustEachSpawnedEnemy(string difficulty, int money, int health, int killValue)
    {
        StartGame(difficulty);
        Assert.Equal(money, Money);
        Run("click BEGIN NEXT WAVE");
        // Waits at most 100 frames for the first enemy, then one more frame before reading it.
        // Single requires it to still be the only one.
        Until(() => Named("mosca(Clone)").Any(), 100);
        Run("frames 1");
        var enemy = Named("mosca(Clone)").Single().GetComponent<Spaceship>();
        Assert.Equal(health, enemy.maxHealth);
        Assert.Equal(health, enemy.health);
        // EASY expects 16 health and a kill value of 12, HARD 24 and 8.
        Assert.Equal(killValue, enemy.kill_value);
    }

    [Fact]
    public void EnemiesFollowTheArrowsToEndAndTheNextRoundIsSet()
    {
        StartGame("NORMAL");
        Run("click BEGIN NEXT WAVE");
        Assert.Equal(IState.CombatInit, State);
        // Waits up to 3000 frames for the round to end in POS_INI. Life is then still 50, the wave
        // level has moved to 2 and fixed_wave holds 11 entries.
        Assert.True(Until(() => State == IState.POS_INI));
        Assert.Equal(50, Manager.STARTING_LIFE);
        Assert.Equal(2, Manager.WAVE_LEVEL);
        Assert.Equal(11, Manager.fixed_wave.length);
        // The next round's buttons are looked for one frame after the round ends.
        Run("frames 1");
        Assert.NotNull(Control("ATIRADORA"));
        Assert.NotNull(Control("BEGIN NEXT WAVE"));
    }

    [Fact]
    public void SpaceStartsTheRoundAndEnemiesSpawnAtStartWithTheirSpawnTimes()
    {
        StartGame("NORMAL");
        Run("key Space", "unkey Space");
        Assert.Equal(IState.CombatInit, State);
        Assert.True(Until(() => Named("mosca(Clone)").Any(), 100));
        var first = Named("mosca(Clone)").Single();
        // The first enemy stands at x -175, z 275, the place LevelTests asserts for the Start
        // tile.
        Assert.Equal(-175, first.transform.position.x);
        Assert.Equal(275, first.transform.position.z);
        int frames = 0;
        for (; Named("mosca(Clone)").Count < 2; frames++)
            Run("frames 1");
        // The second enemy must appear 24 to 27 frames after the first.
        Assert.InRange(frames, 24, 27);
    }

    [Fact]
    public void LifeAtZeroEndsTheGameForGood()
    {
        StartGame("NORMAL");
        Manager.STARTING_LIFE = 50;
        Run("click BEGIN NEXT WAVE");
        // After the round leaves CombatInit, 100 more frames must bring END_GAME with the wave
        // level still 1, a single texture control reading GAME OVER and five spawned enemies in
        // the output.
        Assert.True(Until(() => State != IState.CombatInit));
        Run("frames 100");
        Assert.Equal(IState.END_GAME, State);
        Assert.Equal(1, Manager.WAVE_LEVEL);
        Assert.Equal("GAME OVER", GUI.controls.Single(c => c.kind == "Texture").text);
        Assert.Contains("ENEMIES SPAWNED: 5", output.ToString());
    }

    [Fact]
    public void PassingTheLastWaveEndsTheGame()
    {
        Run("click ESCOLHER MISSÃO", "click Lançar missão", "frames 1");
        // The wave level is set after the launch frame, once Allmighty can be found, and before
        // the difficulty click. One round from 10 then reaches 11 and ends the game.
        Manager.WAVE_LEVEL = 10;
        Run("click NORMAL", "click BEGIN NEXT WAVE", "frames 10");
        Assert.Equal(IState.END_GAME, State);
        Assert.Equal(11, Manager.WAVE_LEVEL);
        Assert.NotNull(GUI.controls.Single(c => c.kind == "Texture"));
    }

    [Fact]
    public void QuitWritesTheStatisticsToTheLog()
    {
        StartGame("NORMAL");
        Run("click QUIT", "frames 5");
        Assert.Equal(IState.END_GAME, State);
        Assert.NotNull(GUI.controls.Single(c => c.kind == "Texture"));
        // Quitting before any wave is begun writes GAME OVER and zero counts of spawned enemies
        // and ATIRADORA to the log file.
        var log = File.ReadAllText(LogPath);
        Assert.Contains("GAME OVER", log);
        Assert.Contains("ENEMIES SPAWNED: 0", log);
        Assert.Contains("ATIRADORA: 0", log);
    }
}
