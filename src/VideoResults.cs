// The providers report Completed; Finished and Shown name the same watched-to-the-end result.
public enum VideoResults {
	Completed,
	Finished = Completed,
	Shown = Completed,
	Skipped
}
