/*
 * Prompts the player to rate the app in the store. CheckForRating shows a delayed dialog only when
 * the completed-game count is exactly 20, 40 or 80 and no rating prompt has been recorded;
 * choosing Rate Now records the prompt and opens the store page. ShowSkinRatingDialog shows a
 * config-driven prompt at once and records it as shown whatever the answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PaperPlaneTools;

public class RatingManager : Singleton<RatingManager>
{
	protected RatingManager () 
	{

	}

	void Awake()
	{
	}

	void Start()
	{
	}

	public void CheckForRating()
	{
		if (!Singleton<GameManager>.Instance.model.didShowRatingPopup)
		{
			// These are exact matches, so the check must be called while the count equals each
			// value; a milestone with no call is skipped.
			if (
				(Singleton<GameManager>.Instance.model.gamesCompleted == 20)
				|| (Singleton<GameManager>.Instance.model.gamesCompleted == 40)
				|| (Singleton<GameManager>.Instance.model.gamesCompleted == 80)
			)
			{
				StartCoroutine (
					ShowRatingDialog("Enjoying Hexar.io?", "If you are having fun, please help us and spread the love by giving a 5-star review. Thanks!")
				);
			}
		}
	}

	public void ShowSkinRatingDialog()
	{
		new Alert(string.Empty, Singleton<ConfigManager>.Instance.model.skinRatingDialogText)
			.SetPositiveButton("Rate Now", () => {
				AnalyticsManager.LogEvent ("ClickedToUnlockSkins", new Dictionary<string, string> {{ "Answer", "Yes" }});
				Singleton<RatingManager>.Instance.OpenStore();
			})
			.SetNegativeButton("No Thanks", () => {
				AnalyticsManager.LogEvent ("ClickedToUnlockSkins", new Dictionary<string, string> {{ "Answer", "No" }});
				return;
			})
			.SetOnDismiss(() => {
				return;
			}).Show ();

		Singleton<GameManager>.Instance.model.didShowRatingPopup = true;
		Singleton<GameManager>.Instance.Save ();
	}

	IEnumerator ShowRatingDialog(string title, string message)
	{
		yield return new WaitForSeconds (1f);

		// Declining or dismissing leaves didShowRatingPopup false, so the next milestone can
		// prompt again.
		new Alert(title, message)
			.SetPositiveButton("Rate Now", () => {
				Singleton<GameManager>.Instance.model.didShowRatingPopup = true;
				Singleton<GameManager>.Instance.Save();

				OpenStore ();
			})
			.SetNegativeButton("No Thanks", () => {
				return;
			})
			.SetOnDismiss(() => {
				return;
			}).Show ();
	}

	public void OpenStore()
	{
		string appAddress = "market://details?id=com.example.hexario";
		Application.OpenURL (appAddress);
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
}
