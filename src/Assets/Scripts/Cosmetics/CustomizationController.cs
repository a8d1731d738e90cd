/*
 * Builds the skin and base picker lists from sprites in Resources and keeps each list item in a
 * dictionary keyed by its name. It writes the player's skin, base and color choices to the saved
 * model and the preview images. Load must run before the selection and color methods, because they
 * index those dictionaries. Unload must run before a second Load, because Dictionary.Add throws on
 * names that are already present. Each selection or color change saves the model and then calls
 * GameManager.UpdateAvatar.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class CustomizationController : MonoBehaviour
{
	public Image skinTabBG;
	public Text skinTabText;
	public GameObject skinTab;

	public Image baseTabBG;
	public Text baseTabText;
	public GameObject baseTab;

	public Image skinCheckmark;
	public GameObject skinRoot;
	public Image[] swatches;
	public GameObject skinPrefab;
	public Image currentSkinBG;
	public Image currentSkinStroke;
	public string currentSkinName;

	public GameObject baseRoot;
	public GameObject basePrefab;
	public Image currentBase;
	public string currentBaseName;

	/// <summary>
	/// LoadSkins and LoadBases fill these dictionaries and Unload empties them; each key is also
	/// the name of the item's GameObject.
	/// </summary>
	private Dictionary<string, SkinListItem> skins = new Dictionary<string, SkinListItem>();
	private Dictionary<string, BaseListItem> bases = new Dictionary<string, BaseListItem>();

	void Start()
	{
		SetupSwatches();
	}

	public void Load()
	{
		LoadSkins();
		SelectSkin(GameManager.Instance.model.skinName);

		LoadBases();
		SelectBase(GameManager.Instance.model.baseName);

		ChangeColor(GameManager.Instance.model.color);

		// Each Load ends on the skin tab.
		SelectSkinTab();
	}

	public void Unload()
	{
		// The children are destroyed and the dictionaries cleared together, so no dictionary entry
		// points at a destroyed item.
		foreach (Transform tran in skinRoot.transform)
		{
			Destroy(tran.gameObject);
		}
		skins.Clear();

		foreach (Transform tran in baseRoot.transform)
		{
			Destroy(tran.gameObject);
		}
		bases.Clear();
	}

	public void SelectSkinTab()
	{
		// The active tab gets white text on a dark 34/255 grey background, and the inactive tab
		// gets grey text on a light 238/255 background; SelectBaseTab mirrors this.
		skinTabText.color = new Color(1f, 1f, 1f);
		skinTabBG.color = new Color(34f/255f, 34f/255f, 34f/255f);

		baseTabText.color = new Color(188f/255f, 188f/255f, 188f/255f);
		baseTabBG.color = new Color(238f/255f, 238f/255f, 238f/255f);

		skinTab.SetActive(true);
		baseTab.SetActive(false);
	}

	public void SelectBaseTab()
	{
		baseTabText.color = new Color(1f, 1f, 1f);
		baseTabBG.color = new Color(34f/255f, 34f/255f, 34f/255f);

		skinTabText.color = new Color(188f/255f, 188f/255f, 188f/255f);
		skinTabBG.color = new Color(238f/255f, 238f/255f, 238f/255f);

		skinTab.SetActive(false);
		baseTab.SetActive(true);
	}

	public void ChangeColor(Image colorImage)
	{
		// The tapped swatch carries an ImageColorType naming its color, and the checkmark is moved
		// onto that swatch.
		ChangeColor(colorImage.gameObject.GetComponent<ImageColorType>().color);
		skinCheckmark.transform.position = colorImage.gameObject.transform.position;
	}

	public void ChangeColor(ColorType color)
	{
		GameManager.Instance.model.color = color;
		GameManager.Instance.Save();

		foreach (var skin in skins.Values)
		{
			skin.UpdateColor();
		}
		UpdateCurrentSkin();

		// Only the default base is tinted by the player color, so it is the only base item
		// refreshed here. This lookup throws if the bases have not been loaded.
		bases[SpriteManager.DEFAULT_BASE_NAME].UpdateColor();
		UpdateCurrentBase();

		GameManager.Instance.UpdateAvatar();
	}

	void SetupSwatches()
	{
		// Swatch i is painted with ColorType i, so the swatches array must follow the enum order;
		// empty slots are skipped. The checkmark instead follows each swatch's ImageColorType, so
		// the two must agree.
		for (var i = 0; i < swatches.Length; i++)
		{
			if (swatches[i])
			{
				swatches[i].color = ColorDataConst.ColorForType((ColorType)i);
				
				var currentColorType = swatches[i].gameObject.GetComponent<ImageColorType>().color;
				
				if (currentColorType == GameManager.Instance.model.color)
				{
					skinCheckmark.transform.position = swatches[i].gameObject.transform.position;
				}
			}
		}
	}
	
	void LoadSkins()
	{
		Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();

		// Search in Resources for sprite images
		Object[] spriteObjects = Resources.LoadAll("Skins", typeof(Sprite));
		
		// Include default image separately (as its in the root Resources directory)
		Sprite defaultSprite = Resources.Load(SpriteManager.DEFAULT_SKIN_NAME, typeof(Sprite)) as Sprite;
		// The default sprite is added before the folder sprites, so a sprite in Skins with the
		// same name would make images.Add throw on the duplicate key.
		images.Add(SpriteManager.DEFAULT_SKIN_NAME, defaultSprite);
		
		foreach (Object tempSpriteImage in spriteObjects)
		{
			Sprite spriteImage = tempSpriteImage as Sprite;
			images.Add(spriteImage.name, spriteImage);
		}

		// Only data entries that have a matching sprite become list items, in data order. An entry
		// without a sprite is logged and skipped, and a sprite without an entry is ignored.
		foreach (var skinData in SkinDataConst.data)
		{
			if (images.ContainsKey(skinData.name))
			{
				// Instantiate skin object under skin root
				var go = Instantiate(skinPrefab);
				go.name = skinData.name;
				
				var skin = go.GetComponent<SkinListItem>();
				if (skin)
				{
					skin.skinName = skinData.name;
					skin.skinBG.sprite = images.ValueAtOrDefault(skinData.name);

					skin.customizationController = this;
					skin.category = skinData.category;
					skin.isNew = skinData.isNew;
					skins.Add(skinData.name, skin);
				}
				
				// The item is parented after setup, and its local scale is reset to one so the
				// parent's scale does not distort it.
				go.gameObject.transform.SetParent(skinRoot.transform);
				go.transform.localScale = Vector3.one;
			}
			else
			{
				CustomDebug.LogWarning("Skipping \"" + skinData.name + "\". Skin image does not exist.");
			}
		}
	}

	void UpdateCurrentSkin()
	{
		currentSkinStroke.color = ColorDataConst.ColorForType(GameManager.Instance.model.color);
		
		if (currentSkinName.Equals(SpriteManager.DEFAULT_SKIN_NAME))
		{
			// The default skin background is the player color brightened by 0.1 on red, green and
			// blue, so a 0.5 red channel becomes 0.6; other skins show their sprite untinted.
			currentSkinBG.color = ColorDataConst.ColorForType(GameManager.Instance.model.color) + new Color(0.1f, 0.1f, 0.1f, 1f);
		}
		else
		{	
			currentSkinBG.color = Color.white;
		}
		
		currentSkinBG.sprite = SpriteManager.Instance.skins.ValueAtOrDefault(currentSkinName);
	}

	public void SelectSkin(string name)
	{
		// A non-default skin opens the rating dialog instead of being selected, and the current
		// skin stays unchanged. This happens only when config is loaded, the config enables the
		// dialog and the popup has not yet been shown.
		if (!name.Equals(SpriteManager.DEFAULT_SKIN_NAME)
			&& ConfigManager.Instance.isLoaded && ConfigManager.Instance.model.showSkinRatingDialog && !GameManager.Instance.model.didShowRatingPopup)
		{
			AnalyticsManager.LogEvent("ClickedLockedSkins");
			RatingManager.Instance.ShowSkinRatingDialog();
		}
		else
		{
			currentSkinName = name;

			AnalyticsManager.LogEvent("SelectSkin", new Dictionary<string, string>{ { "Name", name } });

			foreach (var skin in skins.Values)
			{
				skin.Toggle(false);
			}
			
			// A name with no list item falls back to the default skin. The default skin must
			// therefore be in skins, or the next lookup throws.
			if (!skins.ContainsKey(currentSkinName))
			{
				currentSkinName = SpriteManager.DEFAULT_SKIN_NAME;
			}
			
			skins[currentSkinName].Toggle(true);
			
			GameManager.Instance.model.skinName = currentSkinName;
			GameManager.Instance.Save();
			
			UpdateCurrentSkin();
			
			GameManager.Instance.UpdateAvatar();
		}
	}

	void LoadBases()
	{
		Dictionary<string, Sprite> images = new Dictionary<string, Sprite>();
		
		// Include default image separately (as its in the root Resources directory)
		Sprite defaultSprite = Resources.Load(SpriteManager.DEFAULT_BASE_NAME, typeof(Sprite)) as Sprite;
		images.Add(SpriteManager.DEFAULT_BASE_NAME, defaultSprite);
		
		// Search in Resources for sprite images
		Object[] spriteObjects = Resources.LoadAll("Bases", typeof(Sprite));
		
		foreach (Object tempSpriteImage in spriteObjects)
		{
			Sprite spriteImage = tempSpriteImage as Sprite;
			images.Add(spriteImage.name, spriteImage);
		}
		
		foreach (var baseData in BaseDataConst.data)
		{
			if (images.ContainsKey(baseData.name))
			{
				// Instantiate base object under base root
				var go = Instantiate(basePrefab);
				// BaseListItem.Select checks purchases and selects by this GameObject name, so the
				// name must equal the base name.
				go.name = baseData.name;
				
				var _base = go.GetComponent<BaseListItem>();
				if (_base)
				{
					_base.baseName = baseData.name;
					_base.baseBG.sprite = images.ValueAtOrDefault(baseData.name);
					
					_base.customizationController = this;
					_base.category = baseData.category;
					_base.isNew = baseData.isNew;
					// A base is unlocked only if its name is in the player's purchased list;
					// locked bases show their price tag.
					_base.isUnlocked = GameManager.Instance.model.basesPurchased.Contains(baseData.name);
					_base.basePrice = baseData.price;
					bases.Add(baseData.name, _base);
				}
				
				go.gameObject.transform.SetParent(baseRoot.transform);
				go.transform.localScale = Vector3.one;
			}
			else
			{
				CustomDebug.LogWarning("Skipping \"" + baseData.name + "\". Base image does not exist.");
			}
		}
	}
	
	void UpdateCurrentBase()
	{
		if (currentBaseName.Equals(SpriteManager.DEFAULT_BASE_NAME))
		{
			currentBase.color = ColorDataConst.ColorForType(GameManager.Instance.model.color);
		}
		else
		{
			currentBase.color = Color.white;
		}

		currentBase.sprite = SpriteManager.Instance.bases.ValueAtOrDefault(currentBaseName);
	}

	public void SelectBase(string name)
	{
		// There is no purchase or rating check here. BaseListItem.Select checks ownership before
		// calling this, and Load passes the saved name.
		currentBaseName = name;

		AnalyticsManager.LogEvent("SelectBase", new Dictionary<string, string>{ { "Name", name } });

		foreach (var _base in bases.Values)
		{
			_base.Toggle(false);
		}
		
		if (!bases.ContainsKey(currentBaseName))
		{
			currentBaseName = SpriteManager.DEFAULT_BASE_NAME;
		}
		
		bases[currentBaseName].Toggle(true);
		
		GameManager.Instance.model.baseName = currentBaseName;
		GameManager.Instance.Save();
		
		UpdateCurrentBase();
		
		GameManager.Instance.UpdateAvatar();
	}

}
