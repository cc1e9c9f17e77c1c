/// <summary>
/// The screens of the main scene. The value indexes ApplicationSceneManager.SceneObjects and the rows
/// of UIViewController.ButtonIndexArrayForScene.
/// </summary>
public enum SceneType
{
	Home,
	GamePlay,
	GameComplete,
	ChapterSelect,
	LevelSelect,
	IAP,
	Undefined
}
