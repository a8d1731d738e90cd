/*
 * One entry in the skin list; it holds a skin name and its images and passes a tap to
 * CustomizationController.SelectSkin. Setting isNew also shows or hides the new tag. UpdateColor
 * tints only the default skin's background, with the player's colour lightened by 0.1 per channel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinListItem : MonoBehaviour
{
    public CustomizationController customizationController;
	public string skinName;
	public Image skinBG;
	public Image skinSelect;
	public Image skinNewTag;
	public SkinCategoryType category;

	private bool _isNew;
	public bool isNew{
		get { return _isNew; }
		set
		{
			_isNew = value;
			skinNewTag.gameObject.SetActive(_isNew);
		}
	}

	public void UpdateColor()
	{
		if (skinName.Equals(SpriteManager.DEFAULT_SKIN_NAME))
		{
			skinBG.color = ColorDataConst.ColorForType(GameManager.Instance.model.color) + new Color(0.1f, 0.1f, 0.1f, 1f);
		}
		else
		{
			skinBG.color = Color.white;
		}
	}

	public void Toggle(bool showSelect)
	{
		skinSelect.gameObject.SetActive(showSelect);
	}

	public void Select()
	{
		customizationController.SelectSkin(skinName);
	}
}
