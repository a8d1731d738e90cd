/*
 * Holds the app's version and build label in one static string.
 */
using UnityEngine;

public class Version {

    public static string version = "1.1.6 b72";

    public Version() {
    }

}
