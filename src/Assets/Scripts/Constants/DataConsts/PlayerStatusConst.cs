/*
 * Maps each PlayerStatusType to its message text and provides one lookup method.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PlayerStatusConst {

	/// <summary>
	/// Only the Dead_TrailHit text has a {0} placeholder, which the caller must fill with
	/// string.Format; the others are complete as written.
	/// </summary>
	public static readonly Dictionary<PlayerStatusType, string> data = new Dictionary<PlayerStatusType, string>() {
		{ PlayerStatusType.Won, "You won!" },
		{ PlayerStatusType.Dead_PlayerQuit, "You quit and died." },
		{ PlayerStatusType.Dead_UserTerminated, "User was terminated." },
		{ PlayerStatusType.Dead_Background, "You left and died." },
		{ PlayerStatusType.Dead_EdgeHit, "You hit the edge and died."},
		{ PlayerStatusType.Dead_TrailHit, "{0} hit your trail, and you died." },
		{ PlayerStatusType.Dead_HeadHit, "You hit your head and died."},
		{ PlayerStatusType.Dead_BaseGone, "You lost your base and died." }
	};

	/// <summary>
	/// Throws KeyNotFoundException for any status not listed in data.
	/// </summary>
	public static string StringForType(PlayerStatusType status) {
		return data[status];
	}
}
