/*
 * Shows or hides a panel of buttons and keeps isVisible and the arrow rotation in step: -90
 * degrees while hidden and -270 while shown. During play the panel object is switched off
 * entirely. It is switched back on at game over through GameManager events, which are subscribed
 * only while this component is enabled.
 */
using UnityEngine;

public class ButtonPanelController : MonoBehaviour
{
	public bool isVisible;
	public Panel buttonPanel;
	public UnityEngine.UI.Image arrow;

	void Start()
	{
		isVisible = false;
	}

	public void Hide()
	{
		buttonPanel.Hide(true);
		isVisible = false;
		arrow.gameObject.transform.eulerAngles = new Vector3(0f, 0f, -90f);
	}

	public void Toggle()
	{
		if (isVisible)
		{
			buttonPanel.Hide(true);
			isVisible = false;
			arrow.gameObject.transform.eulerAngles = new Vector3(0f, 0f, -90f);
		}
		else
		{
			buttonPanel.Show(true);
			isVisible = true;
			arrow.gameObject.transform.eulerAngles = new Vector3(0f, 0f, -270f);
		}
	}

	void OnPlay()
	{
		buttonPanel.Hide(false);
		isVisible = false;
		arrow.gameObject.transform.eulerAngles = new Vector3(0f, 0f, -90f);
		buttonPanel.gameObject.SetActive(false);
	}

	void OnGameOver()
	{
		// The panel is reactivated without being shown, so it comes back hidden with isVisible
		// false.
		buttonPanel.gameObject.SetActive(true);
	} 

	void OnEnable()
	{
		GameManager.onPlay += OnPlay;
		GameManager.onGameOver += OnGameOver;
	}
	
	void OnDisable()
	{
		GameManager.onPlay -= OnPlay;
		GameManager.onGameOver -= OnGameOver;
	}
}
