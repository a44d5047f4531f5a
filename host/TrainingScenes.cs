// Host (plays Unity's part, not the game's code): the training scenes' builders.
namespace Host
{
	public static class TrainingScenes
	{
		public static void Register() { }
	}
}
