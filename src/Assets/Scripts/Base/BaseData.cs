/// <summary>
/// Holds a purchasable entry's name, category, price and new flag, all set by the constructor.
/// </summary>
public class BaseData {
	public string name;
	public BaseCategoryType category;
	public int price;
	public bool isNew;

	public BaseData(string name, BaseCategoryType category, int price, bool isNew) {
		this.name = name;
		this.category = category;
		this.price = price;
		this.isNew = isNew;
	}
}
