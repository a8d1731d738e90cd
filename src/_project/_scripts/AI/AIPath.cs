/*
 * Builds a list of world-space waypoints from a randomly chosen pattern and tracks progress
 * through it with a cursor. The constructor rotates the signed offsets by the angle between the
 * first offset and the player's current direction. It then scales them, adds the start position
 * and drops any points the delegate rejects. Callers move the cursor with Advance, and Completed
 * and Killed are passed on to the pattern.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class AIPath
{
    int _index;

    Pattern pattern;

    public AIPath(PlayerController playerController, float pathScale, 
                  ValidPositionDelegate validPositionDelegate, bool build = false)
    {
        _index = 0;

        if (build)
        {
            initialPosition = playerController.lastInsidePosition;
            pattern = AIDataConst.RandomBuildPattern();
        }
        else
        {
            initialPosition = playerController.headPosition;
            pattern = AIDataConst.RandomPattern();
        }

        pattern.RandomizePatternSigns();

        Vector3 first = pattern.signedPattern.First().normalized;
        float angle = first.AngleTo(playerController.currentDirection);
        positions = pattern.signedPattern
            .Select(p => (Vector3)p.Rotate(angle) * pathScale + initialPosition)
                .Where(p => validPositionDelegate(p)).ToList();
    }

    public List<Vector3> positions { get; private set; }

    public int index
    {
        get
        {
            // Reading index clamps and stores the cursor. Reading it after Advance has gone past
            // the end pulls _index back to the last element, which makes isComplete false again.
            // isComplete reads _index directly, so it must be checked before index is read. With
            // no positions, the cursor stays at 0.
            if (_index < 0)
                _index = 0;
            else if (_index >= positions.Count)
                _index = Mathf.Max(positions.Count - 1, 0);
            return _index;
        }
    }

    public Vector3 nextPosition
    {
        get
        {
            // An empty path yields the origin instead of indexing into the list.
            if (positions.IsNullOrEmpty())
                return Vector3.zero;
            return positions[index];
        }
    }

    public Vector3 initialPosition { get; private set; }

    public bool isComplete
    {
        get
        {
            return _index >= positions.Count;
        }
    }

    public void Advance()
    {
        _index++;
    }

    public void GoHome()
    {
        // When the cursor sits just past the old end, appending makes isComplete false again and
        // the cursor lands on the home point.
        positions.Add(initialPosition);
    }

    public void InsertPosition(Vector3 newPosition)
    {
        // Inserting at the cursor makes the new point the next target and shifts the remaining
        // points back by one.
        positions.Insert(index, newPosition);
    }

    public void UpdateNextPosition(Vector3 newPosition)
    {
        positions[index] = newPosition;
    }

    public void Completed()
    {
        pattern.Completed();
    }

    public void Killed()
    {
        pattern.Killed();
    }
}
