/*
 * Gacha ball that takes its coins and probability from the Epic entry.
 */
using UnityEngine;

public class GachaBall_Epic : GachaBall {

	public override GachaBall.Types type {
        get { return GachaBall.Types.Epic; }
    }
}
