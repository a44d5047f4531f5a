/// <summary>
/// Map display options: none, minimap first, or split screen variants.
/// </summary>
public enum MapMode {
	None,
	MinimapFirst,
	Splitscreen,
	SplitscreenHidePlayer
}
