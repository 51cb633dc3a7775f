/// <summary>
/// Names the states a run can be in, from Inactive and Setup through Run to Dead or Paused.
/// </summary>
public enum CurrentState {
	Inactive,
	Setup,
	PreRun,
	Run,
	Hit,
	Dead,
	Paused
}
