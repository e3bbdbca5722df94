// The engine stand-in, continued
namespace UnityEngine.UI {
	public class Text : Behaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement {
	public record struct Scene (int buildIndex);

	public static class SceneManager {
		public static Scene GetActiveScene () => new ();
		/// <summary>
		/// Reloads at once, ignoring the index, whereas Unity finishes a scene load on the next
		/// frame.
		/// </summary>
		public static void LoadScene (int sceneBuildIndex) => Engine.Reload ();
	}
}

namespace UnityEngine.Rendering { }
