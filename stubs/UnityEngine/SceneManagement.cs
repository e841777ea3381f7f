// Stand-in for the Unity engine's UnityEngine.SceneManagement namespace (not the real engine): a placeholder only, so that the scripts' `using` compiles; no scene loading here.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}
