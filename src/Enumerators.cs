/// <summary>
/// Direction and Difficulty enumerations; Difficulty names the easy, normal and hard levels.
/// </summary>
public enum Direction {LEFT, RIGHT, UP, DOWN}

public enum Difficulty {EASY, NORMAL, HARD}
