// Stand-in for Unity's UI (UnityEngine.UI): the parts hold their values and draw nothing.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	// What a press calls is wired by the host, as Unity's inspector would.
	public class Button : Behaviour { }
}
