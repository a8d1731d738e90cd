/*
 * A roulette entry that pairs a selection weight with an attack chance. Each read of shouldAttack
 * draws again; with an attackProbability of 0.3 it is true about 30% of the time.
 */
using UnityEngine;


public class AIAttackMatrix : IRouletteData
{
    public readonly float attackProbability;
    public readonly float probability;

    public AIAttackMatrix(float attackProbability, float probability)
    {
        this.attackProbability = attackProbability;
        this.probability = probability;
    }

    public bool shouldAttack
    {
        get
        {
            return Random.value < attackProbability;
        }
    }

    public float rouletteProbability
    {
        get
        {
            return probability;
        }
    }
}
