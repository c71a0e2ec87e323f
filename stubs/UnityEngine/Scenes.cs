// Stand-in for the Unity engine: SceneManager and Scene over the host's registry of scene builders.
using UnityStandIn;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal Engine.SceneData data;

		internal Scene(Engine.SceneData data) { this.data = data; }

		public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
		public string name { get { return data?.name; } }
		public bool isLoaded { get { return data != null && data.loaded; } }

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.data == rhs.data; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.data != rhs.data; }
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return Engine.scenes.Count; } }

		public static Scene GetActiveScene() { return new Scene(Engine.active); }

		public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }

		/// <summary>
		/// Only an exact name matches in this stub, unlike Unity, which also accepts a scene's
		/// path.
		/// </summary>
		public static Scene GetSceneByName(string name)
		{
			foreach (Engine.SceneData s in Engine.scenes)
				if (s.name == name)
					return new Scene(s);
			return new Scene(null);
		}

		public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.LoadScene(sceneBuildIndex, mode); }

		public static bool UnloadScene(int sceneBuildIndex) { return Engine.UnloadScene(Find(sceneBuildIndex)); }

		public static bool UnloadScene(string sceneName) { return Engine.UnloadScene(GetSceneByName(sceneName).data); }

		static Engine.SceneData Find(int buildIndex)
		{
			foreach (Engine.SceneData s in Engine.scenes)
				if (s.buildIndex == buildIndex)
					return s;
			return null;
		}
	}
}
