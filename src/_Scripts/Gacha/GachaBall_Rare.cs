/*
 * Gacha ball for the Rare entry, which has 200 coins and zero probability.
 */
using UnityEngine;

public class GachaBall_Rare : GachaBall {

	public override GachaBall.Types type {
        get { return GachaBall.Types.Rare; }
    }
}
