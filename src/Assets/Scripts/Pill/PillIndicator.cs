/*
 * Shows a pill's sprite and drains the timer slider from 1 to 0 over the pill's duration,
 * cancelling any earlier drain first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PillIndicator : MonoBehaviour {
	public Image icon;
	public Slider timer;

	public void Run(Pill pill) {
		icon.sprite = pill.GetComponentInChildren<SpriteRenderer>().sprite;
		timer.DOKill();
		timer.value = 1f;
		timer.DOValue(0f, pill.duration);
	}
}
