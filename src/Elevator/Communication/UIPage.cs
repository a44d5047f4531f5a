/// <summary>
/// Identifiers for user interface pages and overlays, such as Login and PauseMenu.
/// </summary>
public enum UIPage
{
	PostTrainingTips,
	PauseMenu,
	Training_Difficulty,
	EducatieMenu,
	TrainingSelect,
	StartMenu,
	EndBlock,
	HulpMenu,
	Login,
	Results,
	Gameplay,
	Minimap,
	TaskInstructionsMenu,
	BetweenGames,
	DemoHUD
}
