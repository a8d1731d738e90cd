/*
 * Maps each IAPType to a fixed integer amount and looks it up, also reporting whether the type is
 * a coin pack.
 */
using UnityEngine;
using System.Collections.Generic;

public static class IAPConstData {

	public static readonly Dictionary<IAPType, int> data = new Dictionary<IAPType, int>() {
		{ IAPType.Coins1, 2500 },
		{ IAPType.Coins2, 12500 },
		{ IAPType.Coins3, 35000 },
		{ IAPType.Coins4, 75000 },
		{ IAPType.Coins5, 250000 },

		{ IAPType.Gems1, 100 },
		{ IAPType.Gems2, 500 },
		{ IAPType.Gems3, 1400 },
		{ IAPType.Gems4, 3000 },
		{ IAPType.Gems5, 10000 },
	};

	public static int GetAmount(IAPType iap) {
		return data[iap];
	}

	public static int GetTotal(IAPType iapType, out bool isCoins) {
		// isCoins comes from the enum member's name. Coins3 gives true and 35000, while Gems2
		// gives false and 500.
		isCoins = iapType.ToString().Contains("Coins") ? true : false;
		return data[iapType];
	}

}
