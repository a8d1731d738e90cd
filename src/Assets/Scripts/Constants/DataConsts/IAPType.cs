/// <summary>
/// Lists ten values, Coins1 to Coins5 and then Gems1 to Gems5, so their underlying numbers run 0 to
/// 9 in that order.
/// </summary>
public enum IAPType {
	Coins1,
	Coins2,
	Coins3,
	Coins4,
	Coins5,
	Gems1,
	Gems2,
	Gems3,
	Gems4,
	Gems5
}
