// Stand-in for the Unity UI types the game calls: a Graphic holds its colour.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}
}

// Colors.cs names this namespace; the game uses none of its types, and a namespace needs one.
namespace UnityEngine.Rendering
{
	internal static class Namespace { }
}
