/*
 * A single mission: its type, a target value called variance, and a completion flag saved under a
 * key built from the set and mission ids. Subscribe hooks it to its MissionType, whose checks call
 * back into OnEventCheck. A check that passes unsubscribes, marks the mission complete, saves it
 * and raises onComplete. The user model is loaded lazily when it is first read.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
public class Mission
{
	public readonly MissionSetId setId;

	public readonly MissionId id;

	public readonly MissionType.Types type;

	public readonly int variance;

	private MissionUserModel _userModel;

	/// <summary>
	/// Left out of JSON serialization, along with the set and type lookups below.
	/// </summary>
	[JsonIgnore]
	public Action<Mission> onComplete = delegate { };

	public bool completed
	{
		get
		{
			// Reading or setting this loads the user model if it is not yet loaded.
			return userModel.completed;
		}
		private set
		{
			userModel.completed = value;
		}
	}

	public string description
	{
		get
		{
			// The mission type's display format, with variance filled in at {0}.
			return string.Format(MissionFactory.DisplayFormat(type), variance);
		}
	}

	public string userModelKey
	{
		get
		{
			// MissionUserModel.kModelKey, setId and id joined by dots, so each mission in each set
			// has its own saved record.
			return MissionUserModel.kModelKey + "." + setId + "." + id;
		}
	}

	public MissionUserModel userModel
	{
		get
		{
			if (_userModel == null)
			{
				_userModel = MissionUserModel.Load(false, userModelKey, null);
			}
			return _userModel;
		}
	}

	[JsonIgnore]
	public MissionSet missionSet
	{
		get
		{
			return MissionFactory.GetMissionSet(setId);
		}
	}

	public Mission(MissionSetId setId, MissionId id, MissionType.Types type, int variance)
	{
		this.setId = setId;
		this.id = id;
		this.type = type;
		this.variance = variance;
	}

	public void SaveUserModel()
	{
		// Saves nothing if the model was never loaded. Setting completed always loads it first.
		if (_userModel != null)
		{
			_userModel.Save(false, userModelKey);
		}
	}

	[JsonIgnore]
	public MissionType missionType
	{
		get
		{
			return MissionFactory.GetMissionType(type);
		}
	}

	/// <summary>
	/// Unlike a passed check, this does not raise onComplete. It asks the mission set to check
	/// whether the whole set is now complete.
	/// </summary>
	public void ForceComplete()
	{
		completed = true;
		SaveUserModel();

		missionSet.IsCompletedCheck();
	}

	public void Subscribe(MainPlayerController player)
	{
		// A completed mission is never hooked up again.
		if (completed)
		{
			return;
		}

		missionType.Subscribe(this, player);
	}

	public void Unsubscribe(MainPlayerController player)
	{
		missionType.Unsubscribe(this, player);
	}

	private void EventCheckPass(MainPlayerController player)
	{
		// Unsubscribes first, so no further checks run for this mission. Then it persists the flag
		// before notifying listeners.
		Unsubscribe(player);
		completed = true;
		SaveUserModel();
		onComplete(this);
	}

	public void OnEventCheck(MainPlayerController player)
	{
        if (missionType.OnEventCheck(variance, player))
        {
            EventCheckPass(player);
        }
    }

    public void OnEventCheck(int value)
    {
        if (missionType.OnEventCheck(variance, value))
        {
            // Value-based checks have no player, so null is passed on to the unsubscribe.
            EventCheckPass(null);
        }
    }

    public void OnEventCheck(double value)
    {
        if (missionType.OnEventCheck(variance, value))
        {
            EventCheckPass(null);
        }
    }
}
