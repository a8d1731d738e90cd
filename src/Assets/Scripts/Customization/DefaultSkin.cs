/*
 * Tints the default avatar skin. The stroke takes the player color and the background takes the
 * same color brightened by 0.1 per channel. It refreshes on Start and whenever
 * GameManager.onUpdateAvatar fires while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefaultSkin : MonoBehaviour
{
	public Image skinBG;
	public Image skinStroke;

	void Awake()
	{
	}

	void Start()
	{
		OnUpdateAvatar();
	}

	public void OnUpdateAvatar()
	{
		skinStroke.color = ColorDataConst.ColorForType(GameManager.Instance.model.color);
		skinBG.color = ColorDataConst.ColorForType(GameManager.Instance.model.color) + new Color(0.1f, 0.1f, 0.1f, 1f);
	}

	void OnEnable()
	{
		GameManager.onUpdateAvatar += OnUpdateAvatar;
	}

	void OnDisable()
	{
		GameManager.onUpdateAvatar -= OnUpdateAvatar;
	}
}
