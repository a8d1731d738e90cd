/*
 * Acts on each release of the Escape key. During a game it asks the player to confirm quitting.
 * Otherwise it closes only the first visible panel in a fixed order, so stacked panels close one
 * press at a time. From game over it returns to the main menu, and with nothing open it asks to
 * exit the application.
 */
using UnityEngine;
using PaperPlaneTools;

public class BackButtonController : MonoBehaviour
{
	public Panel mainmenuPanel;
	public Panel gameoverPanel;
	public Panel skinsPanel;
	public Panel optionsPanel;
	public Panel secretPanel;
	public Panel newsPanel;
	public Panel statsPanel;
	public Panel helpPanel;
	public Panel shopPanel;
	public Panel bonusPanel;
	public Panel missionsPanel;
	public Panel controlsPanel;
	public Panel creditsPanel;

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (GameManager.Instance.isPlaying)
			{
				var alert = new Alert("Quit the game?", "Are you sure you want to quit this current game and die?");

				alert.SetPositiveButton("Yes, Quit and Die", () =>
				{
					GameManager.Instance.PlayerQuitGame();
				})
				.SetNegativeButton("Resume Game", () =>
				{
					// Do nothing
				}).Show();
			}
			else if (newsPanel.isVisible)
			{
				// When several panels are visible, the earliest one in this chain closes first and
				// the others need further presses.
				newsPanel.Hide(false);
			}
			else if (secretPanel.isVisible)
			{
				secretPanel.Hide(false);
			}
			else if (skinsPanel.isVisible)
			{
				skinsPanel.Hide(false);
				// Closing the skins panel also destroys its list items, so the next Load can
				// rebuild them without duplicate dictionary keys.
				var customizationController = skinsPanel.GetComponent<CustomizationController>();
				if (customizationController)
				{
					customizationController.Unload();
				}
			}
			else if (helpPanel.isVisible)
			{
				helpPanel.Hide(false);
			}
			else if (shopPanel.isVisible)
			{
				shopPanel.Hide(false);
			}
			else if (missionsPanel.isVisible)
			{
				missionsPanel.Hide(false);
			}
			else if (bonusPanel.isVisible)
			{
				bonusPanel.Hide(false);
			}
			else if (statsPanel.isVisible)
			{
				statsPanel.Hide(false);
			}
			else if (controlsPanel.isVisible)
			{
				controlsPanel.Hide(false);
			}
			else if (creditsPanel.isVisible)
			{
				creditsPanel.Hide(false);
			}
			else if (optionsPanel.isVisible)
			{
				optionsPanel.Hide(false);
			}
			else if (gameoverPanel.isVisible)
			{
				mainmenuPanel.Show(false);
				gameoverPanel.Hide(false);
			}
			else
			{
				new Alert("Exit Hexar.io?", "Are you sure you want to exit Hexar.io?").SetPositiveButton("Yes, Exit", () =>
				{
					// Reminders are scheduled only when the player confirms the exit; choosing
					// Keep Playing changes nothing.
					ReminderManager.Instance.RunScheduleReminders();
					Application.Quit();
				})
				.SetNegativeButton("Keep Playing", () =>
				{
					// Do nothing
				}).Show();
			}
		}
	}
}
