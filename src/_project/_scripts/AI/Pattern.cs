/*
 * Holds a pattern's offsets and counts how often it was spawned, completed and killed.
 * RandomizePatternSigns flips the offsets with one random sign per axis and leaves the base
 * pattern unchanged; for example, (2,1) with the sign (-1,1) becomes (-2,1).
 */
using UnityEngine;
using System.Linq;


public class Pattern
{
    public readonly PatternType type;
    public readonly Vector2[] pattern;

    public Vector2[] signedPattern { get; private set; }

    public int spawned { get; private set; }
    public int completed { get; private set; }
    public int killed { get; private set; }

    public Pattern(PatternType type, Vector2[] pattern)
    {
        this.type = type;
        this.pattern = pattern;
        // Until signs are randomized, signedPattern is the same array as pattern.
        signedPattern = pattern;
    }

    public void RandomizePatternSigns()
    {
        var sign = new Vector2(Random.value < 0.5f ? -1f : 1f, Random.value < 0.5f ? -1f : 1f);
        signedPattern = pattern.Select(p => Vector2.Scale(p, sign)).ToArray();
    }

    public void Spawned()
    {
        spawned++;
    }

    public void Completed()
    {
        completed++;
    }

    public void Killed()
    {
        killed++;
    }

    public override string ToString()
    {
        return type + " - spawned: " + spawned + ", completed: " + completed + ", killed: " + killed;
    }
}
