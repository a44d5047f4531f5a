/// <summary>
/// Selectable training variants: AlloCentric, EgoCentric and NoLandMark.
/// </summary>
public enum TrainingVariant {
	AlloCentric, EgoCentric, NoLandMark
}
