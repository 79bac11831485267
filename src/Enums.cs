/// <summary>
/// Plain enumerations shared across the game, with no logic of their own: classroom, gender,
/// scheduler block, bus state, room, subject and school event kinds, plus when a tween updates, how
/// it loops and what state it is in. Every member takes the default numbering from zero, so
/// inserting or reordering members changes the integer behind each later name.
/// </summary>
public enum ClassroomType { Mainstream, SpecialEd, Honors}  //It's classroom friends!
public enum Gender { m, f, q }
public enum Block { A, B, C, D, E}  //Blocks within the scheduler
internal enum BusState { Waiting, Arriving, OpeningDoor, Spawning, ClosingDoor, Leaving, Consuming }
public enum RoomType { Cage, Cafeteria, Library, Gym, Classroom, Hall, Office, Bathroom, LockerRoom }
public enum SubjectType {Cantaloupian, English, History, Math, Science}


/// <summary>
/// The first five members line up by position with Block, so BlockA to BlockE are 0 to 4, the same
/// numbers as Block.A to Block.E.
/// </summary>
public enum SchoolEventType { BlockA, BlockB, BlockC, BlockD, BlockE, ClassEnd, SchoolOpen, SchoolClose, Lunch, Debug, DayStart, WeekStart, WeekEnd,
	Recess, MidClass, SwitchClass, ClassDone, Dismissal, SummoningElevator, CafeteriaAssignment, ForceEndSpells, SnowballHit, MonthlyReview, MosesJr, dailyinfluence, Earthquake}
public enum GoUpdateType {
	Update,       // Run on Update. Use Time.time, Time.deltaTime, anything you would normally use for time in Update. Affected by TimeScale.
	LateUpdate,   // Run on LateUpdate. Use Time.time, Time.deltaTime, anything you would normally use for time in LateUpdate. Affected by TimeScale.
	FixedUpdate,  // Run on FixedUpdate. Use Time.time, Time.deltaTime, anything you would normally use for time in FixedUpdate. Affected by TimeScale.
	TimeScaleIndependentUpdate // Run on Update but completely independent of Unity's TimeScale (Time.timeScale).
}

public enum GoLoopType {
	RestartFromBeginning, // Restarts the animation from the beginning.
	PingPong              // Like hitting a ball. Animates from start to finish then towards start. A complete ping pong counts as 2 loops.
}
public enum GoTweenState {
	Running,     // Tween is currently running.
	Paused,      // Tween is paused.
	Complete,    // Tween as reached it's end.
	Destroyed    // Tween has been destroyed and no longer exists.
}
