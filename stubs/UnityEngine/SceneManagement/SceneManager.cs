// Stand-in for UnityEngine.SceneManagement: the active scene is the one Application.LoadLevel last loaded.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName }; }
	}
}
