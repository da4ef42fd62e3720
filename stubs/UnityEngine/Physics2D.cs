// The engine's stand-in: 2D trigger colliders with world bounds, and the point queries for taps.
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		internal abstract bool Overlaps(Collider2D other);
		internal virtual bool Contains(Vector2 point) => false;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>
		/// Unlike Unity, which also applies the transform's rotation and scale, this stub builds
		/// the box bounds only from position, offset and size.
		/// </summary>
		internal Vector2 Min => (Vector2)transform.position + offset - size * 0.5f;
		internal Vector2 Max => (Vector2)transform.position + offset + size * 0.5f;

		internal override bool Contains(Vector2 p) => p.x >= Min.x && p.x <= Max.x && p.y >= Min.y && p.y <= Max.y;

		internal override bool Overlaps(Collider2D other) => other is BoxCollider2D box
			? Min.x <= box.Max.x && box.Min.x <= Max.x && Min.y <= box.Max.y && box.Min.y <= Max.y
			: other.Overlaps(this);
	}

	/// <summary>A line through points given in world units.</summary>
	public class EdgeCollider2D : Collider2D
	{
		/// <summary>
		/// Unlike Unity, where these points are local to the collider's transform, this stub reads
		/// them as world positions with no offset.
		/// </summary>
		public Vector2[] points = new Vector2[0];

		internal override bool Overlaps(Collider2D other)
		{
			if (!(other is BoxCollider2D box))
				return false;
			for (int i = 0; i + 1 < points.Length; i++)
				if (Crosses(points[i], points[i + 1], box.Min, box.Max))
					return true;
			return false;
		}

		// Clips the segment p-q against the box, one side at a time.
		static bool Crosses(Vector2 p, Vector2 q, Vector2 min, Vector2 max)
		{
			float enter = 0, leave = 1;
			float[] towards = { p.x - q.x, q.x - p.x, p.y - q.y, q.y - p.y };
			float[] room = { p.x - min.x, max.x - p.x, p.y - min.y, max.y - p.y };
			for (int side = 0; side < 4; side++)
			{
				if (towards[side] == 0)
				{
					if (room[side] < 0)
						return false;
				}
				else if (towards[side] < 0)
					enter = Mathf.Max(enter, room[side] / towards[side]);
				else
					leave = Mathf.Min(leave, room[side] / towards[side]);
			}
			return enter <= leave;
		}
	}

	public static class Physics2D
	{
		public static Collider2D[] OverlapPointAll(Vector2 point) => Engine.SceneObjects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && c.Contains(point)).ToArray();
	}
}
