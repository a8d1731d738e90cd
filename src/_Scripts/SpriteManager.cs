/*
 * Loads every sprite in the SkinBaseSheet resource during Awake and sorts each by name into the
 * skins or bases dictionary. It then returns sprites by name with a default fallback and picks
 * random names. A name starting with "skin_" or containing defaultSkin goes to skins. Otherwise a
 * name starting with "base_" or containing defaultBase goes to bases, and any other sprite is
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SpriteManager : Singleton<SpriteManager> {
    protected SpriteManager() {}

    public static string SPRITESHEET = "SkinBaseSheet";
    public static string DEFAULT_BASE_NAME = "defaultBase";
    public static string BASE_DIRECTORY = "Bases";

    public static string DEFAULT_SKIN_NAME = "defaultSkin";
    public static string SKIN_DIRECTORY = "Skins";

    public Dictionary <string, Sprite> skins;
    public Dictionary <string, Sprite> bases;

    void Awake () {
        skins = new Dictionary<string, Sprite>();
        bases = new Dictionary<string, Sprite>();

        // load images on awake
        LoadImages();
    }

    void Start () {

    }

    void LoadImages () {
        Sprite[] sprites = Resources.LoadAll<Sprite>(SPRITESHEET);
        for (int i = 0; i < sprites.Length; ++i) {
            CustomDebug.Log("Loading from spritesheet: " + sprites[i].name);

            // 'skin_'
            if (sprites[i].name.StartsWith("skin_") || sprites[i].name.Contains(DEFAULT_SKIN_NAME)) {
                // Dictionary.Add throws on a duplicate key, so two sprites with the same name stop
                // loading at the second one.
                skins.Add(sprites[i].name, sprites[i]);
                // 'base_'
            } else if (sprites[i].name.StartsWith("base_") || sprites[i].name.Contains(DEFAULT_BASE_NAME)) {
                bases.Add(sprites[i].name, sprites[i]);
            }
        }
    }

    public Sprite GetSkinSprite (string name) {

        if (name != null && skins.ContainsKey(name)){
            return skins.ValueAtOrDefault (name);
        }

        // A null or unknown name falls back to the sprite stored under defaultSkin.
        return skins.ValueAtOrDefault (DEFAULT_SKIN_NAME);
    }

    public string GetRandomSkinName (string ignoreName, float defaultThreshold = 0.1f) {

        // A roll above the threshold returns the default, so with the default 0.1 about 90% of
        // calls return defaultSkin and only about 10% pick at random.
        if (Random.Range(0.0f, 1.0f) > defaultThreshold) {
            return DEFAULT_SKIN_NAME;
        }

        string name = skins.Keys.RandomOne().ToString();
        // Rolls again until the pick differs from ignoreName; the random pick can also land on the
        // default skin's own key.
        while (name == ignoreName) {
            name = skins.Keys.RandomOne().ToString();
        }

        return name;
    }

    public Sprite GetBaseSprite (string name) {

        if (name != null && bases.ContainsKey(name)){
            return bases.ValueAtOrDefault (name);
        }

        // A null or unknown name falls back to the sprite stored under defaultBase.
        return bases.ValueAtOrDefault (DEFAULT_BASE_NAME);
    }

    public string GetRandomBaseName (string ignoreName, float defaultThreshold = 0.1f) {

        // Uses the same threshold rule as GetRandomSkinName, applied to bases.
        if (Random.Range(0.0f, 1.0f) > defaultThreshold) {
            return DEFAULT_BASE_NAME;
        }

        string name = bases.Keys.RandomOne().ToString();
        while (name == ignoreName) {
            name = bases.Keys.RandomOne().ToString();
        }

        return name;
    }
}
