/// <summary>
/// Base for mission behaviours, where each subclass binds a mission to one player event and decides
/// whether the player has met the target. Subscribe adds the mission's OnEventCheck handler to that
/// event, and Unsubscribe removes it. Each subclass's own OnEventCheck(variance, player) returns
/// true once the matching player stat is at least variance. The Types enum names the kinds, and
/// MissionFactory.GetMissionType turns a name into a subclass instance by prefixing "MissionType",
/// so class names must match enum names exactly.
/// </summary>
public abstract class MissionType {

	/// <summary>
	/// Enum names serve both as class-name suffixes for the reflection lookup and as keys of
	/// MissionFactory's display text, so renaming one means updating both.
	/// </summary>
	public enum Types {
		MapPercent,
		Blocks,
		BlocksCaptured,
		EnemyBlocksCaptured,
		Kills,
		KillsOutside,
		KillsInside,
		KillsOutsideTotal,
		KillsInsideTotal,
		KillsWithinTime,
		KillsByOccupation,
		Score,
		TimeSurvivedOutside,
		PowerupsAcquired,
		LeaderboardPlacement,
		Win,
		TotalScore,
		TotalBlocks,
		TotalKills,
		TotalPlayTime,
		TotalGamesCompleted,
	}

	/// <summary>
	/// Each subclass constructor sets this once to its own enum value.
	/// </summary>
	public readonly Types type;

	public MissionType(Types type) {
		this.type = type;
	}

	/// <summary>
	/// All three overloads default to false, and each subclass below overrides only the player
	/// overload.
	/// </summary>
	public virtual bool OnEventCheck(int variance, MainPlayerController player) { return false; }

	public virtual bool OnEventCheck(int variance, int value) { return false; }

	public virtual bool OnEventCheck(int variance, double value) { return false; }

	/// <summary>
	/// Unsubscribe must remove exactly the handler that Subscribe added, because delegate removal
	/// only matches the same method on the same target.
	/// </summary>
	public abstract void Subscribe (Mission mission, MainPlayerController player);

	public abstract void Unsubscribe (Mission mission, MainPlayerController player);

}

/// <summary>
/// The target is a percentage: with variance 25, a player.percentage of 24 fails and 25 passes.
/// </summary>
public class MissionTypeMapPercent : MissionType {

	public MissionTypeMapPercent() : base (Types.MapPercent) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onHomebaseIncrease += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onHomebaseIncrease -= mission.OnEventCheck;
	}

    public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.percentage >= variance;
    }
}

/// <summary>
/// Listens to the same onHomebaseIncrease event as MissionTypeMapPercent but compares
/// player.blocks, so variance 500 passes at 500 blocks.
/// </summary>
public class MissionTypeBlocks : MissionType {

	public MissionTypeBlocks() : base (Types.Blocks) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onHomebaseIncrease += mission.OnEventCheck;
        }

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
        player.onHomebaseIncrease -= mission.OnEventCheck;
    }

    public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.blocks >= variance;
    }
}

/// <summary>
/// Compares player.blocksCaptured on each onBlocksCaptured event.
/// </summary>
public class MissionTypeBlocksCaptured : MissionType {

	public MissionTypeBlocksCaptured() : base (Types.BlocksCaptured) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onBlocksCaptured += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onBlocksCaptured -= mission.OnEventCheck;
	}

	public override bool OnEventCheck (int variance, MainPlayerController player) {
	    return player.blocksCaptured >= variance;
	}
}

/// <summary>
/// Attaches through SubscribeEnemyBlocksCaptured but detaches through UnsubscribeEnemyEvents, which
/// takes no handler. MissionTypeKillsByOccupation detaches through the same call.
/// </summary>
public class MissionTypeEnemyBlocksCaptured : MissionType {

	public MissionTypeEnemyBlocksCaptured() : base (Types.EnemyBlocksCaptured) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.SubscribeEnemyBlocksCaptured (mission.OnEventCheck);
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.UnsubscribeEnemyEvents ();
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
		return player.enemyBlocksCaptured >= variance;
	}
}

/// <summary>
/// Checked on each onKillsUpdate event. With variance 3, the check first passes when player.kills
/// reaches 3.
/// </summary>
public class MissionTypeKills : MissionType {

	public MissionTypeKills() : base (Types.Kills) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onKillsUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onKillsUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
	    return player.kills >= variance;
	}
}

public class MissionTypeKillsOutside : MissionType {

	public MissionTypeKillsOutside() : base (Types.KillsOutside) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onKillsOutsideUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onKillsOutsideUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.killsOutside >= variance;
    }
}

/// <summary>
/// Shares onKillsOutsideUpdate with MissionTypeKillsOutside but compares player.killsOutsideTotal,
/// so one event drives both kinds.
/// </summary>
public class MissionTypeKillsOutsideTotal : MissionType {

    public MissionTypeKillsOutsideTotal() : base(Types.KillsOutsideTotal) { }

    public override void Subscribe(Mission mission, MainPlayerController player) {
        player.onKillsOutsideUpdate += mission.OnEventCheck;
    }

    public override void Unsubscribe(Mission mission, MainPlayerController player) {
        player.onKillsOutsideUpdate -= mission.OnEventCheck;
    }

    public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.killsOutsideTotal >= variance;
    }
}

public class MissionTypeKillsInside : MissionType {

	public MissionTypeKillsInside() : base (Types.KillsInside) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onKillsInsideUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onKillsInsideUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.killsInside >= variance;
    }
}

/// <summary>
/// Follows the same pairing as the outside kinds: onKillsInsideUpdate drives it, and
/// player.killsInsideTotal is the value compared.
/// </summary>
public class MissionTypeKillsInsideTotal : MissionType {

    public MissionTypeKillsInsideTotal() : base(Types.KillsInsideTotal) { }

    public override void Subscribe(Mission mission, MainPlayerController player) {
        player.onKillsInsideUpdate += mission.OnEventCheck;
    }

    public override void Unsubscribe(Mission mission, MainPlayerController player) {
        player.onKillsInsideUpdate -= mission.OnEventCheck;
    }

    public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.killsInsideTotal >= variance;
    }
}

/// <summary>
/// Uses player methods rather than an event field, passing the same mission.OnEventCheck to both.
/// </summary>
public class MissionTypeKillsWithinTime : MissionType {

	public MissionTypeKillsWithinTime() : base (Types.KillsWithinTime) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.SubscribeKillsWithinTime (mission.OnEventCheck);
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.UnsubscribeKillsWithinTime (mission.OnEventCheck);
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
	    return player.killsWithinTime >= variance;
	}
}

/// <summary>
/// Attaches with SubscribeKillsByOccupation, while detaching uses the shared UnsubscribeEnemyEvents
/// call with no handler.
/// </summary>
public class MissionTypeKillsByOccupation : MissionType {

	public MissionTypeKillsByOccupation() : base (Types.KillsByOccupation) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.SubscribeKillsByOccupation (mission.OnEventCheck);
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.UnsubscribeEnemyEvents ();
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.killsByOccupation >= variance;
    }
}

/// <summary>
/// With variance 1000, a score update to 999 fails and one to 1000 passes.
/// </summary>
public class MissionTypeScore : MissionType {

	public MissionTypeScore() : base (Types.Score) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onScoreUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onScoreUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.score >= variance;
    }
}

/// <summary>
/// Checked on each onOutsideUpdate event against player.timeSurvivedOutside.
/// </summary>
public class MissionTypeTimeSurvivedOutside : MissionType {

	public MissionTypeTimeSurvivedOutside() : base (Types.TimeSurvivedOutside) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onOutsideUpdate += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onOutsideUpdate -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.timeSurvivedOutside >= variance;
    }
}

/// <summary>
/// Powerups are reported through onPillAcquired, and player.powerupsAcquired is the value compared.
/// </summary>
public class MissionTypePowerupsAcquired : MissionType {

	public MissionTypePowerupsAcquired() : base (Types.PowerupsAcquired) { }

	public override void Subscribe (Mission mission, MainPlayerController player) {
		player.onPillAcquired += mission.OnEventCheck;
	}

	public override void Unsubscribe (Mission mission, MainPlayerController player) {
		player.onPillAcquired -= mission.OnEventCheck;
	}

	public override bool OnEventCheck(int variance, MainPlayerController player) {
        return player.powerupsAcquired >= variance;
    }
}
