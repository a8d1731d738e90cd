/*
 * Requests Android external-storage write permission on start and records each answer in the
 * GameManager model's permissionData, saving after every change. The handlers are attached to the
 * granter's success and failure events only while the component is enabled. On a refusal, the
 * stored entry decides the response: an explanation that asks again on dismiss, a silent
 * downgrade, or an offer to open the app's settings.
 */
using System.Collections.Generic;
using UnityEngine;
using PaperPlaneTools;

public class PermissionManager : Singleton<PermissionManager>
{
	protected PermissionManager () 
	{

	}

	void Awake()
	{
	}

	void Start()
	{
		NoodlePermissionGranter.GrantPermission(NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE);
	}

	/// <summary>
	/// Removing before adding overwrites any earlier entry, because Dictionary.Add throws on a
	/// duplicate key.
	/// </summary>
	void PermissionRequestSuccess(NoodleAndroidPermission permission)
	{
		if (Singleton<GameManager>.Instance.model.permissionData.ContainsKey (permission))
		{
			Singleton<GameManager>.Instance.model.permissionData.Remove (permission);
		}
		Singleton<GameManager>.Instance.model.permissionData.Add (permission, true);

		Singleton<GameManager>.Instance.Save ();
	}

	/// <summary>
	/// A missing key stores true and shows the explanation. A true entry, whether from an earlier
	/// grant or an earlier refusal, is flipped to false without any dialog. A false entry leads to
	/// the settings prompt.
	/// </summary>
	void PermissionRequestFailed(NoodleAndroidPermission permission)
	{
		if (!Singleton<GameManager>.Instance.model.permissionData.ContainsKey (permission))
		{
			Singleton<GameManager>.Instance.model.permissionData.Add (permission, true);

			Singleton<GameManager>.Instance.Save ();

			if (permission == NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE)
			{
				new Alert (string.Empty, "Please allow Hexar.io to access your device's storage to ensure that your user data is properly saved.")
					.SetPositiveButton("Continue", () => {
						return;
					})
					.SetOnDismiss(() => {
						NoodlePermissionGranter.GrantPermission(NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE);
					})
					.Show();
			}
		} else
		{
			if (Singleton<GameManager>.Instance.model.permissionData.ValueAtOrDefault (permission))
			{
				Singleton<GameManager>.Instance.model.permissionData.Remove (permission);
				Singleton<GameManager>.Instance.model.permissionData.Add (permission, false);

				Singleton<GameManager>.Instance.Save ();
			} else
			{
				if (permission == NoodleAndroidPermission.WRITE_EXTERNAL_STORAGE)
				{
					new Alert ("Warning", "Hexar.io needs permission to access your device's storage to ensure that your user data is properly saved.")
						.SetPositiveButton("Grant Permission", () => {
							NoodlePermissionGranter.OpenAppDetails();
						})
						.SetNegativeButton("Ignore Warning", () => {
							return;
						})
						.Show();
				}
			}
		}

		Singleton<GameManager>.Instance.Save ();
	}

	void OnEnable()
	{
		NoodlePermissionGranter.onPermissionRequestSuccess += PermissionRequestSuccess;
		NoodlePermissionGranter.onPermissionRequestFailed += PermissionRequestFailed;
	}

	void OnDisable()
	{
		NoodlePermissionGranter.onPermissionRequestSuccess -= PermissionRequestSuccess;
		NoodlePermissionGranter.onPermissionRequestFailed -= PermissionRequestFailed;
	}
}
