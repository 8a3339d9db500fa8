// Stand-in for the Unity engine's TextAsset (Unity is not on this machine).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}
}
