/*
 * Holds static AI tuning data: a table pairing each AIAttackType with an AIAttackMatrix, and two
 * pools of waypoint patterns that AIPath turns into world positions. Each pattern is a list of 2D
 * offsets from a start point, which AIPath rotates, scales and shifts. RandomBuildPattern serves
 * paths started when the player goes outside. RandomPattern serves ordinary paths. Both call
 * Spawned on the chosen pattern before handing it out, and OnGameOver logs the build pool.
 */
using System.Collections.Generic;
using UnityEngine;


public static class AIDataConst
{
    /// <summary>
    /// Lookups through the indexer throw KeyNotFoundException for an attack type that has no entry
    /// here.
    /// </summary>
    public static readonly Dictionary<AIAttackType, AIAttackMatrix> attack = new Dictionary<AIAttackType, AIAttackMatrix>()
    {
        {
            AIAttackType.Aggressive,
            new AIAttackMatrix(0.9f, 0.05f)
        },
        {
            AIAttackType.Normal,
            new AIAttackMatrix(0.5f, 0.15f)
        },
        {
            AIAttackType.Timid,
            new AIAttackMatrix(0.01f, 0.3f)
        },
        {
            AIAttackType.Build,
            new AIAttackMatrix(0.0f, 0.5f)
        }
    };

    /// <summary>
    /// Offsets for paths that AIPath starts from lastInsidePosition when it is built with build
    /// set. AIPath multiplies each offset by pathScale after rotating it. With pathScale 10, the
    /// point (0, 5) ends up 50 world units from the start, whatever the rotation or sign flips.
    /// </summary>
    static readonly Pattern[] buildPatterns = new Pattern[]
    {
        new Pattern(PatternType.Build0, new Vector2[]
        {
            new Vector2(-5.0f, 0.0f),
            new Vector2(0.0f, 5.0f),
            new Vector2(5.0f, 0.0f),
        }),
        new Pattern(PatternType.Build2, new Vector2[]
        {
            new Vector2(0.0f, 3.0f),
            new Vector2(3.0f, 5.0f),
            new Vector2(7.0f, 2.0f),
            new Vector2(5.0f, -3.0f),
            new Vector2(2.0f, -5.0f),
            new Vector2(0.0f, -4.0f),
        }),
        new Pattern(PatternType.Build4, new Vector2[]
        {
            new Vector2(0.0f, 2.0f),
            new Vector2(5.0f, 3.0f),
            new Vector2(10.0f, 2.0f),
            new Vector2(9.0f, -3.0f),
            new Vector2(4.0f, -2.0f),
            new Vector2(0.0f, -1.0f),
        })
    };

    /// <summary>
    /// Offsets for ordinary paths. A (0, 0) entry maps exactly onto the path's initialPosition,
    /// because rotation and scaling leave zero unchanged. Pattern5 uses this to return to its start
    /// after each loop, and Pattern4 passes through it twice. Points that fail AIPath's validity
    /// filter are dropped, so the walked path can be shorter than the listed one.
    /// </summary>
    static readonly Pattern[] patterns = new Pattern[]
    {
        new Pattern(PatternType.Pattern1, new Vector2[]
        {
            new Vector2(0.0f, 4.0f),
            new Vector2(4.0f, 8.0f),
            new Vector2(8.0f, 3.0f),
            new Vector2(5.0f, 0.0f),
            new Vector2(0.0f, 0.0f),
            new Vector2(5.0f, -3.0f),
            new Vector2(7.0f, -1.0f),
            new Vector2(5.0f, 5.0f),
            new Vector2(4.0f, 9.0f),
            new Vector2(-3.0f, 9.0f),
            new Vector2(-5.0f, 6.0f),
            new Vector2(-1.0f, 5.0f),
            new Vector2(4.0f, -5.0f),
            new Vector2(10.0f, -5.0f),
            new Vector2(7.0f, 4.0f),
            new Vector2(10.0f, 7.0f),
            new Vector2(3.0f, 9.0f),
        }),
        new Pattern(PatternType.Pattern2, new Vector2[]
        {
            new Vector2(6.0f, 0.0f),
            new Vector2(4.0f, 3.0f),
            new Vector2(0.0f, 0.0f),
            new Vector2(-5.0f, -4.0f),
            new Vector2(-2.0f, -6.0f),
            new Vector2(2.0f, 0.0f),
            new Vector2(2.0f, 5.0f),
            new Vector2(-2.0f, 5.0f),
            new Vector2(-2f, -2f),
            new Vector2(8f, -5f),
            new Vector2(4f, -8f),
            new Vector2(-2f, -3f),
            new Vector2(-4f, 3f),
            new Vector2(-7f, 0f),
            new Vector2(-5f, -4f),
        }),
        new Pattern(PatternType.Pattern3, new Vector2[]
        {
            new Vector2(0.0f, 3.0f),
            new Vector2(2.0f, 5.0f),
            new Vector2(4.0f, 4.0f),
            new Vector2(0.0f, 0.0f),
            new Vector2(2.0f, -6.0f),
            new Vector2(6.0f, -5.0f),
            new Vector2(0.0f, 1.0f),
            new Vector2(3.0f, 4.0f),
            new Vector2(6.0f, 4.0f),
            new Vector2(8.0f, 2.0f),
            new Vector2(6.0f, 0.0f),
            new Vector2(4.0f, 4.0f),
            new Vector2(8.0f, 0.0f),
            new Vector2(10.0f, -3.0f),
            new Vector2(10.0f, -5.0f),
            new Vector2(8.0f, -6.0f),
            new Vector2(6.0f, 1.0f),
            new Vector2(9.0f, -4.0f),
            new Vector2(6.0f, -7.0f),
            new Vector2(4.0f, -6.0f),
            new Vector2(8.0f, -2.0f),
        }),
        new Pattern(PatternType.Pattern4, new Vector2[]
        {
            new Vector2(8.0f, 0.0f),
            new Vector2(8.0f, 2.0f),
            new Vector2(0.0f, 2.0f),
            new Vector2(0.0f, 0.0f),
            new Vector2(-3.0f, 0.0f),
            new Vector2(-3.0f, -6.0f),
            new Vector2(0.0f, 0.0f),
            new Vector2(0.0f, -7.0f),
            new Vector2(8.0f, -7.0f),
            new Vector2(8.0f, 0.0f),
        }),
        new Pattern(PatternType.Pattern5, new Vector2[]
        {
            new Vector2(-2f, 2f),
            new Vector2(0f, 3f),
            new Vector2(3f, 0f),
            new Vector2(0f, 0f),
            new Vector2(2f, 1f),
            new Vector2(4f, -2f),
            new Vector2(3f, -4f),
            new Vector2(0f, 0f),
            new Vector2(3f, -3f),
            new Vector2(2f, -5f),
            new Vector2(-1f, -3f),
            new Vector2(0f, 0f),
            new Vector2(0f, -3f),
            new Vector2(-2f, -6f),
            new Vector2(-4f, -3f),
            new Vector2(0f, 0f),
            new Vector2(-3f, -3f),
            new Vector2(0f, -5f),
            new Vector2(-3f, 1f),
            new Vector2(0f, 0f),
            new Vector2(-6f, 1f),
            new Vector2(-6f, 4f),
            new Vector2(-4f, 5f),
            new Vector2(0f, 0f),
        }),
        new Pattern(PatternType.Pattern6, new Vector2[]
        {
            new Vector2(3f, 0f),
            new Vector2(0f, 4f),
            new Vector2(0f, 7f),
            new Vector2(3f, 9f),
            new Vector2(6f, 9f),
            new Vector2(8f, 7f),
            new Vector2(8f, 4f),
            new Vector2(6f, 0f),
            new Vector2(3f, 0f),
            new Vector2(3f, -5f),
        }),
    };

    /// <summary>
    /// Picks one build pattern through RandomOne and calls Spawned on it before returning. AIPath
    /// later reports Completed or Killed on the same pattern.
    /// </summary>
    public static Pattern RandomBuildPattern()
    {
        var pattern = buildPatterns.RandomOne();
        pattern.Spawned();
        return pattern;
    }

    /// <summary>
    /// Same as RandomBuildPattern, but draws from the ordinary pattern pool.
    /// </summary>
    public static Pattern RandomPattern()
    {
        var pattern = patterns.RandomOne();
        pattern.Spawned();
        return pattern;
    }

    /// <summary>
    /// Logs each build pattern through CustomDebug. The ordinary patterns are not logged here.
    /// </summary>
    public static void OnGameOver()
    {
        foreach (var pattern in buildPatterns)
        {
            CustomDebug.Log(pattern, null);
        }
    }
}
