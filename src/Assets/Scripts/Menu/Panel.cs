/*
 * Shows and hides a panel's GameObject, optionally scaling it from or to zero over
 * animationDuration. Each call first kills this transform's tweens with completion, so a pending
 * animated hide finishes and deactivates the object before Show turns it back on.
 */
using UnityEngine;
using DG.Tweening;

public class Panel : MonoBehaviour
{
	public float animationDuration = 0.2f;

	public bool isVisible { get { return gameObject.activeSelf; } }

	public void Show(bool animated = true)
	{
		transform.DOKill(true);
		transform.localScale = Vector3.one;
		gameObject.SetActive(true);
		if (animated)
		{
			transform.DOScale(Vector3.zero, animationDuration).From();
		}
	}

	public void Hide(bool animated = true)
	{
		transform.DOKill(true);
		if (animated && isVisible)
		{
			transform.DOScale(Vector3.zero, animationDuration).OnComplete(() =>
			{
				gameObject.SetActive(false);
				transform.localScale = Vector3.one;
			});
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
