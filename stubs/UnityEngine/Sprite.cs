// Stand-in for the Unity engine's Sprite (Unity is not on this machine).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		private Sprite(Texture2D texture, Rect rect, Vector2 pivot)
		{
			this.texture = texture;
			this.rect = rect;
			this.pivot = pivot;
		}

		public Texture2D texture { get; }

		public Rect rect { get; }

		public Vector2 pivot { get; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite(texture, rect, pivot);
		}
	}
}
