/*
 * Drives one entry in the base picker. Its properties keep the price label, the new tag and the
 * lock price tag in step with their values. Select applies a base the player owns, offers to buy
 * one the player can afford, or reports that coins are short. Purchases and the final selection go
 * through GameManager's model and the owning CustomizationController.
 */
using UnityEngine;
using UnityEngine.UI;
using PaperPlaneTools;

public class BaseListItem : MonoBehaviour
{
    public CustomizationController customizationController;
	public string baseName;
	public Image baseBG;
	public Image baseSelect;
	public Image baseNewTag;
	public Text basePriceText;
    public Image basePriceTag;
	public BaseCategoryType category;

	/// <summary>
	/// Writing _basePrice directly skips the label update that the basePrice setter performs.
	/// </summary>
	public int _basePrice;
	public int basePrice
	{
		get { return _basePrice; }
		set
		{
			_basePrice = value;
			basePriceText.text = "" + _basePrice;
		}
	}

	private bool _isNew;
	public bool isNew{
		get { return _isNew; }
		set
		{
			_isNew = value;
			baseNewTag.gameObject.SetActive(_isNew);
		}
	}

	private bool _isUnlocked;
	public bool isUnlocked
	{
		get { return _isUnlocked; }
		set
		{
			_isUnlocked = value;
			// The price tag is shown only while the base is locked.
			basePriceTag.gameObject.SetActive(!_isUnlocked);
		}
	}

	void Awake()
	{
	}

	void Start()
	{
	}

	public void UpdateColor()
	{
		// Only the default base is tinted with the player color; every other base keeps its
		// sprite's own colors.
		if (baseName.Equals(SpriteManager.DEFAULT_BASE_NAME))
		{
			baseBG.color = ColorDataConst.ColorForType(GameManager.Instance.model.color);
		}
		else
		{
			baseBG.color = Color.white;
		}
	}

	public void Toggle(bool showSelect)
	{
		baseSelect.gameObject.SetActive(showSelect);
	}

	public void Select()
	{
        // This uses the GameObject name, which CustomizationController sets to the base name,
        // rather than baseName.
        if (GameManager.Instance.model.basesPurchased.Contains(name))
        {
            customizationController.SelectBase(name);
        }
        else if (GameManager.Instance.model.coins >= basePrice)
        {
            // Buying is offered when coins are at least the price, so exactly 100 coins can buy a
            // 100-coin base. The name is added to basesPurchased before Save, so the purchase is
            // stored, and only the Yes button changes anything.
            new Alert(string.Empty, "Do you want to buy this base for " + basePrice + " coins?").SetPositiveButton("Yes, Buy", () =>
            {
                GameManager.Instance.SpendCoins(basePrice, "base", name);
                GameManager.Instance.model.basesPurchased.Add(name);

                this.isUnlocked = true;

                GameManager.Instance.Save();
                GameManager.Instance.UpdateUI();
                customizationController.SelectBase(name);
            })
            .SetNegativeButton("No Thanks", () =>
            {
                // Do nothing
            })
            .SetOnDismiss(() =>
            {
                // Do nothing
            }).Show();
		}
		else
		{
            new Alert(string.Empty, "You don't have enough coins!").SetPositiveButton("Ok", () =>
            {
                // Do nothing
            }).Show();
		}
	}
}
