/*
 * Gacha ball that takes its coins and probability from the Common entry.
 */
using UnityEngine;

public class GachaBall_Common : GachaBall {

	public override GachaBall.Types type {
        get { return GachaBall.Types.Common; }
    }
}
