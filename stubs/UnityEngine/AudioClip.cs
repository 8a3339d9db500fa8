// Stand-in for the Unity engine's AudioClip (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// No samples: a name and a length in seconds.
	/// </summary>
	public sealed class AudioClip : Object
	{
		private AudioClip(float length)
		{
			this.length = length;
		}

		public float length { get; }

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip(length);
			clip.name = name;
			return clip;
		}
	}
}
