/*
 * Gacha ball that takes its coins and probability from the Uncommon entry.
 */
using UnityEngine;

public class GachaBall_Uncommon : GachaBall {

	public override GachaBall.Types type {
        get { return GachaBall.Types.Uncommon; }
    }
}
