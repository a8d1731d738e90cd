/*
 * Defines every mission set as a fixed table and serves it in two views: a lookup by set id, built
 * lazily on first use, and a sequence ordered by sortOrder, which decides which set the player
 * works on. The current set is the first one in that order that is not finished, meaning completed
 * and its reward claimed. It is cached until Subscribe or NextMissionSet clears the cache.
 * Subscribe attaches the current set to a player and relays its mission and set completions to the
 * static onMissionComplete and onMissionSetComplete actions, while Unsubscribe detaches whichever
 * set is cached at that time. GetMissionType builds mission behaviour objects by class name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;

public static class MissionFactory {

	/// <summary>
	/// Each entry is MissionSet(sortOrder, setId, reward, missions). Only sortOrder fixes the play
	/// order: -1 comes first, then 0 to 13, then 1000 to 1014, so the position of a line in the
	/// array matters only between equal sortOrder values. Every setId must be unique, or building
	/// missionSetData throws on the duplicate key. MissionId values must also be unique inside a
	/// set, because MissionSet keys its missions by id. Win entries take only an id and a type.
	/// </summary>
	static MissionSet[] missionSetArray = {
		new MissionSet(-1, MissionSetId.Set1, 100, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.BlocksCaptured, 50),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 500),
			new MissionModel(MissionId.Id3, MissionType.Types.MapPercent, 5)
		}),
		new MissionSet(0, MissionSetId.Set2, 100, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 2),
			new MissionModel(MissionId.Id2, MissionType.Types.PowerupsAcquired, 2),
			new MissionModel(MissionId.Id3, MissionType.Types.Blocks, 300)
		}),
		new MissionSet(1, MissionSetId.Set3, 100, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.TimeSurvivedOutside, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.KillsOutside, 2),
			new MissionModel(MissionId.Id3, MissionType.Types.BlocksCaptured, 100)
		}),
		new MissionSet(2, MissionSetId.Set4, 100, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.Blocks, 500),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 1000)
		}),
		new MissionSet(3, MissionSetId.Set5, 100, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.MapPercent, 10),
			new MissionModel(MissionId.Id2, MissionType.Types.PowerupsAcquired, 3),
			new MissionModel(MissionId.Id3, MissionType.Types.KillsWithinTime, 2)
		}),
		new MissionSet(4, MissionSetId.Set6, 150, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 5),
			new MissionModel(MissionId.Id2, MissionType.Types.Blocks, 1000),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 2000)
		}),
		new MissionSet(5, MissionSetId.Set7, 150, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.LeaderboardPlacement, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.KillsOutside, 2),
			new MissionModel(MissionId.Id3, MissionType.Types.TimeSurvivedOutside, 5)
		}),
		new MissionSet(6, MissionSetId.Set8, 150, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.BlocksCaptured, 200),
			new MissionModel(MissionId.Id2, MissionType.Types.MapPercent, 25),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 3000)
		}),
		new MissionSet(7, MissionSetId.Set9, 150, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 7),
			new MissionModel(MissionId.Id2, MissionType.Types.LeaderboardPlacement, 2),
			new MissionModel(MissionId.Id3, MissionType.Types.PowerupsAcquired, 5)
		}),
		new MissionSet(8, MissionSetId.Set10, 150, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.KillsOutside, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.TimeSurvivedOutside, 10),
			new MissionModel(MissionId.Id3, MissionType.Types.MapPercent, 50)
		}),
		new MissionSet(9, MissionSetId.Set11, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.KillsWithinTime, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.Kills, 10),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 4000)
		}),
		new MissionSet(10, MissionSetId.Set12, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Blocks, 2000),
			new MissionModel(MissionId.Id2, MissionType.Types.BlocksCaptured, 200),
			new MissionModel(MissionId.Id3, MissionType.Types.LeaderboardPlacement, 2)
		}),
		new MissionSet(11, MissionSetId.Set13, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Blocks, 3000),
			new MissionModel(MissionId.Id2, MissionType.Types.MapPercent, 60),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 4000)
		}),
		new MissionSet(12, MissionSetId.Set14, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 15),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 7000),
			new MissionModel(MissionId.Id3, MissionType.Types.Win)
		}),
		new MissionSet(13, MissionSetId.Set15, 400, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Score, 10000),
			new MissionModel(MissionId.Id2, MissionType.Types.Blocks, 7000),
			new MissionModel(MissionId.Id3, MissionType.Types.MapPercent, 70)
		}),
		new MissionSet(1000, MissionSetId.Set1000, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.LeaderboardPlacement, 1),
			new MissionModel(MissionId.Id2, MissionType.Types.MapPercent, 60),
			new MissionModel(MissionId.Id3, MissionType.Types.Kills, 20)
		}),
		new MissionSet(1001, MissionSetId.Set1001, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.TimeSurvivedOutside, 10),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 5000),
			new MissionModel(MissionId.Id3, MissionType.Types.KillsOutside, 5)
		}),
		new MissionSet(1002, MissionSetId.Set1002, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.KillsWithinTime, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 5000),
			new MissionModel(MissionId.Id3, MissionType.Types.Blocks, 6000)
		}),
		new MissionSet(1003, MissionSetId.Set1003, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.MapPercent, 50),
			new MissionModel(MissionId.Id2, MissionType.Types.Kills, 15),
			new MissionModel(MissionId.Id3, MissionType.Types.KillsWithinTime, 5)
		}),
		new MissionSet(1004, MissionSetId.Set1004, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Score, 3000),
			new MissionModel(MissionId.Id2, MissionType.Types.PowerupsAcquired, 10),
			new MissionModel(MissionId.Id3, MissionType.Types.Blocks, 6000)
		}),
		new MissionSet(1005, MissionSetId.Set1005, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Kills, 10),
			new MissionModel(MissionId.Id2, MissionType.Types.KillsOutside, 4),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 10000)
		}),
		new MissionSet(1006, MissionSetId.Set1006, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Blocks, 2500),
			new MissionModel(MissionId.Id2, MissionType.Types.MapPercent, 60),
			new MissionModel(MissionId.Id3, MissionType.Types.Kills, 20)
		}),
		new MissionSet(1007, MissionSetId.Set1007, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.BlocksCaptured, 200),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 4000),
			new MissionModel(MissionId.Id3, MissionType.Types.Kills, 20)
		}),
		new MissionSet(1008, MissionSetId.Set1008, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.KillsWithinTime, 3),
			new MissionModel(MissionId.Id2, MissionType.Types.Win),
			new MissionModel(MissionId.Id3, MissionType.Types.TimeSurvivedOutside, 15)
		}),
		new MissionSet(1009, MissionSetId.Set1009, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Score, 3000),
			new MissionModel(MissionId.Id2, MissionType.Types.Kills, 15),
			new MissionModel(MissionId.Id3, MissionType.Types.Blocks, 6000)
		}),
		new MissionSet(1010, MissionSetId.Set1010, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.LeaderboardPlacement, 1),
			new MissionModel(MissionId.Id2, MissionType.Types.Blocks, 3000),
			new MissionModel(MissionId.Id3, MissionType.Types.MapPercent, 70)
		}),
		new MissionSet(1011, MissionSetId.Set1011, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.Score, 3000),
			new MissionModel(MissionId.Id2, MissionType.Types.KillsWithinTime, 4),
			new MissionModel(MissionId.Id3, MissionType.Types.KillsOutside, 5)
		}),
		new MissionSet(1012, MissionSetId.Set1012, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.BlocksCaptured, 200),
			new MissionModel(MissionId.Id2, MissionType.Types.Kills, 15),
			new MissionModel(MissionId.Id3, MissionType.Types.Blocks, 6000)
		}),
		new MissionSet(1013, MissionSetId.Set1013, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.TimeSurvivedOutside, 10),
			new MissionModel(MissionId.Id2, MissionType.Types.Score, 4000),
			new MissionModel(MissionId.Id3, MissionType.Types.PowerupsAcquired, 15)
		}),
		new MissionSet(1014, MissionSetId.Set1014, 200, new List<MissionModel> {
			new MissionModel(MissionId.Id1, MissionType.Types.MapPercent, 50),
			new MissionModel(MissionId.Id2, MissionType.Types.Win),
			new MissionModel(MissionId.Id3, MissionType.Types.Score, 10000)
		})
	};

	/// <summary>
	/// Extension method that returns the display text for a mission type by looking it up in
	/// missionTypeData. Each text has a {0} slot for a number, except the one for Win.
	/// </summary>
	public static string DisplayFormat(this MissionType.Types type) {
		return missionTypeData.ValueAtOrDefault(type);
	}

	/// <summary>
	/// A collection initializer adds the keys one by one, so listing a type twice throws when the
	/// class is first initialized.
	/// </summary>
	static readonly Dictionary<MissionType.Types, string> missionTypeData = new Dictionary<MissionType.Types, string> {
		{ MissionType.Types.MapPercent, 	"Get {0}% of the map" },
		{ MissionType.Types.Blocks, 		"Get {0} blocks in a game" },
		{ MissionType.Types.BlocksCaptured, "Capture {0} blocks in one loop" },
		{ MissionType.Types.EnemyBlocksCaptured, "Capture {0} enemy blocks in a game" },
		{ MissionType.Types.Kills, 			"Kill {0} players in a game" },
		{ MissionType.Types.KillsOutside, 	"Kill {0} players before returning home" },
		{ MissionType.Types.KillsInside, 	"Kill {0} players before exiting" },
		{ MissionType.Types.KillsOutsideTotal, 	"Kill total {0} players before returning home" },
		{ MissionType.Types.KillsInsideTotal, 	"Kill total of {0} players before exiting" },
		{ MissionType.Types.KillsWithinTime,"Kill {0} players in 30 seconds" },
		{ MissionType.Types.KillsByOccupation, "Kill {0} players by taking all their bases" },
		{ MissionType.Types.Score, 			"Score {0} points" },
		{ MissionType.Types.TimeSurvivedOutside,"Survive {0} seconds outside your base" },
		{ MissionType.Types.PowerupsAcquired,"Get {0} powerups in a game" },
		{ MissionType.Types.LeaderboardPlacement, "Reach #{0} on the leaderboard" },
		{ MissionType.Types.Win, 			"Win a game" },
		{ MissionType.Types.TotalScore, "Score {0} points cumulatively" },
		{ MissionType.Types.TotalBlocks, "Acquire {0} blocks cumulatively" },
		{ MissionType.Types.TotalKills, 			"Kill {0} players cumulatively" },
		{ MissionType.Types.TotalPlayTime, 			"Play the game {0} seconds cumulatively" },
		{ MissionType.Types.TotalGamesCompleted, 			"Complete {0} games" },
	};

	/// <summary>
	/// Lookup cache for GetMissionSet, which stays null until the first access.
	/// </summary>
	static Dictionary<MissionSetId, MissionSet> _missionSetData = null;
	static Dictionary<MissionSetId, MissionSet> missionSetData {
		get { 
			// The cache is rebuilt when it is null or empty. ToDictionary throws ArgumentException
			// if two sets share a setId.
			if (_missionSetData.IsNullOrEmpty()) {
				_missionSetData = missionSetArray.ToDictionary (k => k.setId, v => v);
			}
			return _missionSetData;
		}
	}

	/// <summary>
	/// Yields the sets in ascending sortOrder. OrderBy runs again on every enumeration, and it is
	/// stable, so equal sortOrder values keep their array order.
	/// </summary>
	static IEnumerable<MissionSet> missionSets {
		get {
			foreach (var missionSet in missionSetArray.OrderBy(ms => ms.sortOrder)) {
				yield return missionSet;
			}
		}
	}

	/// <summary>
	/// The indexer throws KeyNotFoundException for an id that is not in the table.
	/// </summary>
	public static MissionSet GetMissionSet(MissionSetId missionSetId) {
		return missionSetData[missionSetId];
	}

	/// <summary>
	/// Returns the zero-based position in sortOrder order. For example, the set with sortOrder -1
	/// gives 0, and sortOrder 1000 gives 15 because the fifteen sets -1 to 13 come before it.
	/// MissionSet does not override Equals, so Array.IndexOf matches by reference and returns -1
	/// for a set built outside this table.
	/// </summary>
	public static int IndexOfMissionSet(MissionSet missionSet) {
		return Array.IndexOf(missionSets.ToArray(), missionSet);
	}

	/// <summary>
	/// Builds the behaviour object for a type by naming convention: the enum name is appended to
	/// "MissionType", so Kills resolves to class MissionTypeKills.
	/// </summary>
	public static MissionType GetMissionType(MissionType.Types type) {
		// Type.GetType with a bare name searches only the calling assembly and the core library,
		// so the class must live there and be in the global namespace.
		var missionTypeClass = Type.GetType("MissionType" + type);
		if (missionTypeClass == null) {
			CustomDebug.LogError("Error creating MissionType: " + type);
			return null;
		}
		// Activator.CreateInstance needs a public parameterless constructor, which the MissionType
		// subclasses declare.
		return (MissionType) Activator.CreateInstance (missionTypeClass);
	}

	public static MissionSet GetCurrentMissionSet() {
		// Returns the first set in sortOrder whose finished is false, or null once every set is
		// finished. A completed set whose reward is still unclaimed stays current.
		return missionSets.Where(m => !m.finished).FirstOrDefault();
	}

	/// <summary>
	/// Cached current set, which NextMissionSet and Subscribe clear.
	/// </summary>
	static MissionSet _missionSet = null;
	public static MissionSet missionSet {
		get { 
			// When every set is finished the search returns null, so the cache stays empty and
			// each access searches again.
			if (_missionSet == null) {
				_missionSet = GetCurrentMissionSet ();
			}
			return _missionSet;
		}
	}

	/// <summary>
	/// Drops the cache and recomputes it. For example, after Claim makes the current set finished,
	/// the next unfinished set in sortOrder is returned.
	/// </summary>
	public static MissionSet NextMissionSet() {
		_missionSet = null;
		return missionSet;
	}

	/// <summary>
	/// Both actions start as empty delegates, so Invoke needs no null check while nothing listens.
	/// </summary>
	public static Action<Mission> onMissionComplete = delegate {};
	public static Action<MissionSet> onMissionSetComplete = delegate {};

	/// <summary>
	/// Logs the mission as JSON, then relays it to the onMissionComplete listeners.
	/// </summary>
	static void OnMissionComplete(Mission mission) {
		CustomDebug.Log("mission complete: " + JsonConvert.SerializeObject(mission));
		onMissionComplete.Invoke(mission);
	}

	/// <summary>
	/// Detaches both handlers first so the finished set stops reporting to the factory, then tells
	/// the listeners. Removing a handler that is already gone, as a later Unsubscribe does, has no
	/// effect.
	/// </summary>
	static void OnMissionSetComplete(MissionSet aMissionSet) {
		CustomDebug.Log("mission set complete: " + JsonConvert.SerializeObject(aMissionSet));
		aMissionSet.onMissionComplete -= OnMissionComplete;
		aMissionSet.onComplete 		-= OnMissionSetComplete;
		onMissionSetComplete.Invoke(aMissionSet);
	}

	/// <summary>
	/// Clears the cache so the current set is picked again from saved progress. It returns with
	/// nothing attached when every set is finished. Each call attaches the handlers again, so
	/// calling it twice without Unsubscribe makes each completion relay twice.
	/// </summary>
	public static void Subscribe(MainPlayerController player) {
		_missionSet = null;
		if (missionSet == null) {
			return;
		}
		missionSet.Subscribe (player);
		missionSet.onMissionComplete += OnMissionComplete;
		missionSet.onComplete 		+= OnMissionSetComplete;
	}

	/// <summary>
	/// Acts on the set cached now without recomputing it, so it detaches the set Subscribe attached
	/// only if NextMissionSet was not called in between. The factory handlers are removed before
	/// the set releases the player.
	/// </summary>
	public static void Unsubscribe(MainPlayerController player) {
		if (missionSet == null) {
			return;
		}
		missionSet.onMissionComplete -= OnMissionComplete;
		missionSet.onComplete 		-= OnMissionSetComplete;
		missionSet.Unsubscribe (player);
	}

	/// <summary>
	/// Logs all sets in sortOrder as JSON. Newtonsoft also reads public properties that lack
	/// JsonIgnore, so this loads each set's saved user model and computes each index.
	/// </summary>
	public static void TestMissionSets() {
		CustomDebug.Log(JsonConvert.SerializeObject(missionSets));
	}
}
