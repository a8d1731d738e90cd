/*
 * Base for gacha ball objects: each subclass names its Types value, and coins and probability are
 * read from the shared gachaBallData table by that type. Awake caches the Rigidbody2D and the
 * child sprite renderers. OnSpawned turns the ball back into a moving physics body drawn on the
 * background sorting layer. Show parents it to a given transform at zero offset and moves its
 * sprites to the reward layer.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class GachaBall : MonoBehaviour {

    public enum Types {
        Common,
        Epic,
        Rare,
        Uncommon
    }

    public class Data : IRouletteData {

        public readonly int coins;
        public readonly float probability;

        public Data (float probability, int coins) {
            this.probability = probability;
            this.coins = coins;
        }

        public float percentage {
            get { return probability * 100.0f; }
        }

        public float rouletteProbability {
            get { return probability; }
        }
    }

    /// <summary>
    /// The probabilities sum to 1.0 (0.7575 + 0.2250 + 0 + 0.0175), and Rare has zero weight for
    /// any caller that reads rouletteProbability.
    /// </summary>
    public static readonly Dictionary<Types, Data> gachaBallData = new Dictionary<Types, Data>() {
            { Types.Common,   new Data(0.7575f  ,    50)},
            { Types.Uncommon, new Data(0.2250f  ,   100)},
            { Types.Rare,     new Data(0.0f     ,   200)},
            { Types.Epic,     new Data(0.0175f  ,   500)}
        };

    private static readonly string rewardLayerName = "Gacha Reward";
    private static readonly string bgLayerName     = "Gacha BG";

    public abstract Types type { get; }
    private Data data { get { return gachaBallData[type]; } }
    public int coins { get { return data.coins; } }
    public float probability { get { return data.probability; } }

    private SpriteRenderer[] spriteRenderers;
    public Rigidbody2D rigid { get; private set; }

    private void Awake() {
        rigid = GetComponent<Rigidbody2D>();
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    public void DisablePhysics() {
        rigid.isKinematic = true;
    }

    public bool isMoving {
        // This compares the squared speed, so the 0.02 cutoff is a speed of about 0.14 units per
        // second.
        get { return rigid.velocity.sqrMagnitude > 0.02f; }
    }

    public void OnSpawned() {
        rigid.WakeUp();
        rigid.isKinematic = false;
        // Sorting layers are set by name, so these layer names must exist in the project's sorting
        // layer list.
        spriteRenderers.ForEach(sr => sr.sortingLayerName = bgLayerName);
    }

    public void Show(Transform atTransform) {
        transform.parent     = atTransform;
        transform.localPosition    = Vector3.zero;
        transform.localRotation    = Quaternion.identity;
        spriteRenderers.ForEach(sr => sr.sortingLayerName = rewardLayerName);
    }
}
