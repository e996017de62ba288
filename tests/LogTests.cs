/*
 * Starts a NORMAL game and logs wave 7, then checks the Logger's file in the persistent data path
 * for its header, difficulty, money and that last line. The wave 7 line must not reach the
 * console, and reading the file back prints each line after "line=".
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LogTests : Play
{
    [Fact]
    public void LoggerWritesTheGamesLinesToItsFileAndReadsAFileBack()
    {
        StartGame("NORMAL");
        var logger = Manager.GetComponent<Logger>();
        logger.LogNewLevel(7);
        Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(LogPath));
        // The file name is "LogTD 1.0 " followed by eight digits, a dash and six digits.
        Assert.Matches(@"/LogTD 1\.0 \d{8} - \d{6}\.txt$", LogPath);
        var lines = File.ReadAllLines(LogPath);
        Assert.Equal("TOWER_DEFENSE V1.0", lines[0]);
        Assert.Contains("DIFFICULTY: NORMAL", lines);
        Assert.Contains("Current money: 600", lines);
        Assert.Equal("WAVE 7 START", lines[^1]);
        Assert.DoesNotContain("WAVE 7 START", output.ToString());
        logger.ReadFile(LogPath);
        Assert.Contains("line=DIFFICULTY: NORMAL", output.ToString());
    }
}
