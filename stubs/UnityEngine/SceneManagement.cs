// Stand-in for the Unity engine: scene loading, where each scene is built by a builder that the start registers.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static readonly Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();
		static string active, pending;

		public static void LoadScene(string sceneName)
		{
			pending = sceneName;
		}

		public static Scene GetActiveScene() => new Scene { name = active };

		/// <summary>
		/// Run at the end of a frame: destroys every object and pending Invoke and builds the scene asked for.
		/// </summary>
		internal static void Apply()
		{
			if (pending == null)
				return;
			Engine.objects.Clear();
			Engine.invokes.Clear();
			active = pending;
			pending = null;
			builders[active]();
		}
	}
}
