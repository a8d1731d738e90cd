/*
 * Holds one mission set: its missions keyed by id, a reward, and saved completed and
 * rewardCollected flags that are loaded lazily under a per-set key. It listens for each mission's
 * completion and raises it again. Once no mission is left incomplete, it marks the set completed,
 * saves, and raises onComplete. Claim pays the reward at most once, and only after completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public class MissionSet {

	public readonly MissionSetId setId;
	public readonly int sortOrder;
	public readonly int reward;
	public readonly Dictionary<MissionId, Mission> missionData;

	[JsonIgnore]
	public Action<Mission> onMissionComplete = delegate { };

	[JsonIgnore]
	public Action<MissionSet> onComplete = delegate {};

	public MissionSet(int sortOrder, MissionSetId setId, int reward, IEnumerable<MissionModel> missionModels) {
		this.sortOrder = sortOrder;
		this.setId = setId;
		this.reward = reward;
		// Builds one Mission per model. ToDictionary throws if two models share an id.
		missionData = missionModels.Select(m => new Mission(setId, m.id, m.type, m.variance)).ToDictionary(m => m.id, m => m);
	}

	MissionSetUserModel _userModel;

	public int index {
		get { return MissionFactory.IndexOfMissionSet (this); }
	}

	[JsonIgnore]
	public IEnumerable<Mission> missions {
		get {
			foreach (var mission in missionData.SelectValues()) {
				yield return mission;
			}
		}
	}

	bool IsCompleted() {
		// True when no mission is incomplete, which includes a set with no missions.
		return !missions.Any (m => !m.completed);
	}

	public bool completed {
		get { return userModel.completed; }
		private set { userModel.completed = value; }
	}

	public bool rewardCollected {
		get { return userModel.rewardCollected; }
		private set { userModel.rewardCollected = value; }
	}

	public bool finished {
		get { return completed && rewardCollected; }
	}

	public string userModelKey { get { return Model<MissionSetUserModel>.kModelKey + "." + setId; } }

	/// <summary>
	/// Returns the reward on the first call after completion and 0 otherwise. For example, a
	/// completed set with reward 150 returns 150, then 0.
	/// </summary>
	public int Claim() {
		if (completed && !rewardCollected) { 
			rewardCollected = true;
			SaveUserModel ();
			return reward;
		}
		return 0;
	}

	public MissionSetUserModel userModel {
		get {
			if (_userModel == null) {
				_userModel = Model<MissionSetUserModel>.Load (false, userModelKey);
			}
			return _userModel;
		}
	}

	void SaveUserModel() {
		if (_userModel != null) {
			_userModel.Save (false, userModelKey);
		}
		missions.ForEach(m => m.SaveUserModel());
	}

	void OnMissionComplete(Mission mission) {
		// Detaches from the mission so that mission cannot trigger this handler again.
		mission.onComplete 	-= OnMissionComplete;
		onMissionComplete.Invoke (mission);
		if (IsCompleted ()) {
			completed = true;
			SaveUserModel ();
			onComplete.Invoke (this);
		}
	}

	public void IsCompletedCheck() {
		if (IsCompleted()) {
			completed = true;
			SaveUserModel ();
		}
	}

	public void Subscribe(MainPlayerController player) {
		missions.ForEach(m => {
			m.Subscribe(player);
			m.onComplete += OnMissionComplete;
		});
	}

	public void Unsubscribe(MainPlayerController player) {
		missions.ForEach(m => { 
			m.onComplete -= OnMissionComplete;
			m.Unsubscribe(player);
		});
	}

}
