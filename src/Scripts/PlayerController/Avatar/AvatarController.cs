/*
 * Turns an avatar on and off and styles it: the stroke and the arrow take the player's colour, the
 * default skin is tinted a little lighter, and the arrow turns to face a direction.
 */
using UnityEngine;

public class AvatarController : MonoBehaviour {
	public SpriteRenderer avatarSprite;
	public SpriteRenderer avatarStrokeSprite;
	public SpriteRenderer avatarArrowSprite;

	public void Initiate() {
		gameObject.SetActive(true);
	}

	public void Terminate() {
		gameObject.SetActive(false);
	}

	public void SetAvatar(string skinName, ColorType colorType) {
		var color = ColorDataConst.ColorForType(colorType);

		avatarStrokeSprite.color = color;
		avatarArrowSprite.color = color;
		avatarSprite.sprite = SpriteManager.Instance.GetSkinSprite(skinName);
		if (skinName == SpriteManager.DEFAULT_SKIN_NAME) {
			// Adds 0.1 to each RGB channel; for example, (0.5, 0.2, 0.2) becomes (0.6, 0.3, 0.3).
			avatarSprite.color = color + new Color(0.1f, 0.1f, 0.1f, 1f);
		} else {
			avatarSprite.color = Color.white;
		}
	}

	public void SetDirection(Vector3 direction) {
		// Subtracting 90 makes direction (0,1) give a rotation of 0 and direction (1,0) give -90.
		var angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90f;
		avatarArrowSprite.transform.eulerAngles = new Vector3(0f, 0f, angle);
	}
}
