/*
 * Schedules local reminder notifications. On wake it cancels any pending ones. A one-time prompt,
 * which defaults to off, sets the opt-in flag in the GameManager model. Pausing with reminders on
 * schedules five notifications for the coming days, and pausing with them off or resuming the app
 * cancels them all.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using Newtonsoft.Json;
using PaperPlaneTools;

public class ReminderManager : Singleton<ReminderManager>
{
	protected ReminderManager () 
	{

	}

	/// <summary>
	/// Title and body pairs: AddReminder reads index 0 as the title and index 1 as the body, so
	/// each entry needs at least two strings.
	/// </summary>
	private static List<String[]> messages = new List<String[]>() {
		new String[] {"Warning!", "All your base are belong to us!"},
		new String[] {"Challenge accepted!", "Don't let them take your base."},
		new String[] {"It's time!", "You deserve a chance at redemption!"},
		new String[] {"Take a break.", "Get hexed!" }
	};

	void Awake()
	{
		ClearNotifications ();

		if (Singleton<GameManager>.Instance.model.didShowLocalRemindersPopup)
		{
			RegisterForPush ();
		}
	}
		
	void RegisterForPush()
	{
	}

	public void ReminderPopup()
	{
		if (!Singleton<GameManager>.Instance.model.didShowLocalRemindersPopup)
		{
			StartCoroutine (ShowReminderDialog());
		}
	}

	IEnumerator ShowReminderDialog()
	{
		yield return new WaitForSeconds (1f);

		// Default to disabling (optout)
		Singleton<GameManager>.Instance.model.reminders = false;
		Singleton<GameManager>.Instance.Save ();

		new Alert("Enable Reminders?", "Would you like to enable reminders?")
			.SetPositiveButton("Yes, Enable", () => {
				Singleton<GameManager>.Instance.model.reminders = true;
				Singleton<GameManager>.Instance.Save();

				return;
			})
			.SetNegativeButton("No Thanks", () => {
				return;
			}).Show ();

		// Set as soon as Show returns, without waiting for a button, so ReminderPopup will not
		// offer the prompt again even if the dialog was dismissed.
		Singleton<GameManager>.Instance.model.didShowLocalRemindersPopup = true;
		Singleton<GameManager>.Instance.Save ();
	}

	void ClearNotifications()
	{
		NotificationManager.CancelAll ();
	}

	public void RunScheduleReminders()
	{
		ScheduleReminders ();
	}

	void AddReminder(int secondsFromNow, String[] message)
	{
		NotificationManager.SendWithAppIcon (TimeSpan.FromSeconds(secondsFromNow), message[0], message[1], ColorDataConst.ColorForType(ColorType.OriginalGreen), NotificationIcon.Message);
	}

	void ScheduleReminders()
	{
		int secondsAt16 = 16 * 60 * 60; // seconds at 4 pm
		// Seconds since local midnight, built from three separate reads of DateTime.Now.
		int secondsNow = System.DateTime.Now.Hour * 60 * 60 + System.DateTime.Now.Minute * 60 + System.DateTime.Now.Second;

		int secondsInDay = 24 * 60 * 60;
		int secondsUntilTomorrow = secondsInDay - secondsNow;

		// Example: at 10:00 (36000 s), secondsUntilTomorrow is 50400, so the base is 50400 + 57600
		// = 108000 s, which is 4 pm tomorrow. The later reminders add 1, 2, 6 and 13 days to that
		// base.
		int when1Notice = secondsUntilTomorrow + secondsAt16;
		int when2Notices = when1Notice + 1 * secondsInDay;
		int when3Notices = when1Notice + 2 * secondsInDay;
		int when7Notices = when1Notice + 6 * secondsInDay;
		int when14Notices = when1Notice + 13 * secondsInDay;

		// Each reminder gets its own random extra delay of under three hours past 4 pm, because
		// the integer Random.Range excludes its upper bound.
		int when1 = UnityEngine.Random.Range (1, 3 * 60 * 60); // 3 hours
		int when2 = UnityEngine.Random.Range (1, 3 * 60 * 60); 
		int when3 = UnityEngine.Random.Range (1, 3 * 60 * 60);
		int when7 = UnityEngine.Random.Range (1, 3 * 60 * 60);
		int when14 = UnityEngine.Random.Range (1, 3 * 60 * 60);

		AddReminder (when1Notice + when1, messages.RandomOne());
		AddReminder (when2Notices + when2, messages.RandomOne());
		AddReminder (when3Notices + when3, messages.RandomOne());
		AddReminder (when7Notices + when7, messages.RandomOne()); // 7 days
		AddReminder (when14Notices + when14, messages.RandomOne()); // 2 weeks
	}

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void OnApplicationPause (bool paused)
	{
		if (paused)
		{
			if (Singleton<GameManager>.Instance.model.reminders)
			{
				ScheduleReminders ();
			} else
			{
				ClearNotifications ();
			}
		} else
		{
			ClearNotifications ();
		}
	}
}
