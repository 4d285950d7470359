// Stand-in for the Unity engine: the little 2D physics the game needs (bodies that fall and land on the
// ground layer, box triggers, circle queries) and the layer table.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Item", "Player", "Enemy" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal virtual Vector2 Size => Vector2.zero;
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
		internal void Box(out float minX, out float minY, out float maxX, out float maxY)
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
			float hx = Math.Abs(Size.x * s.x) / 2, hy = Math.Abs(Size.y * s.y) / 2;
			minX = cx - hx; maxX = cx + hx; minY = cy - hy; maxY = cy + hy;
		}
		internal bool Overlaps(Collider2D other)
		{
			Box(out float ax0, out float ay0, out float ax1, out float ay1);
			other.Box(out float bx0, out float by0, out float bx1, out float by1);
			return ax0 < bx1 && bx0 < ax1 && ay0 < by1 && by0 < ay1;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Size => size;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		internal Vector2 force;
		public void AddForce(Vector2 f) => force += f;
	}

	public static class Physics2D
	{
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Every collider is tested as its box, and the default mask -1 takes every layer, where
		/// Unity's default skips Ignore Raycast.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.Box(out float x0, out float y0, out float x1, out float y1);
				float dx = point.x - Math.Clamp(point.x, x0, x1), dy = point.y - Math.Clamp(point.y, y0, y1);
				if (dx * dx + dy * dy <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in EngineHost.Objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider2D col && col.Live) all.Add(col);
			return all;
		}

		internal static void Reset() => touching.Clear();

		// One physics step: bodies fall and land on the ground layer, then new trigger overlaps are told.
		internal static void Step(float dt)
		{
			List<Collider2D> colliders = Colliders();
			int ground = LayerMask.NameToLayer("Ground");
			foreach (GameObject go in EngineHost.Objects)
			{
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb == null || !go.activeInHierarchy) continue;
				rb.velocity = rb.velocity + rb.force / rb.mass * dt + new Vector2(0, -9.81f * rb.gravityScale * dt);
				rb.force = Vector2.zero;
				BoxCollider2D body = go.GetComponent<BoxCollider2D>();
				float bottomBefore = 0;
				if (body) body.Box(out _, out bottomBefore, out _, out _);
				go.transform.position = go.transform.position + (Vector3)(rb.velocity * dt);
				if (!body || rb.velocity.y > 0) continue;
				body.Box(out float x0, out float y0, out float x1, out _);
				float? landOn = null;
				foreach (Collider2D c in colliders)
				{
					// Only non-trigger colliders on the Ground layer stop a falling body here; in
					// Unity any non-trigger collider blocks it.
					if (c.isTrigger || c.gameObject == go || c.gameObject.layer != ground) continue;
					c.Box(out float gx0, out _, out float gx1, out float top);
					if (x0 < gx1 && gx0 < x1 && bottomBefore >= top - 0.05f && y0 < top && (landOn == null || top > landOn)) landOn = top;
				}
				if (landOn != null)
				{
					go.transform.position = go.transform.position + new Vector3(0, landOn.Value - y0, 0);
					rb.velocity = new Vector2(rb.velocity.x, 0);
				}
			}

			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					// Unity sends trigger messages only when one of the pair has a Rigidbody2D,
					// and also sends Stay and Exit; this stub sends only Enter, for any pair.
					if ((!a.isTrigger && !b.isTrigger) || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) entered.Add((a, b));
				}
			touching = now;
			foreach ((Collider2D a, Collider2D b) in entered)
			{
				if (a.Live && b.Live) EngineHost.SendToAll(a.gameObject, "OnTriggerEnter2D", b);
				if (a.Live && b.Live) EngineHost.SendToAll(b.gameObject, "OnTriggerEnter2D", a);
			}
		}
	}
}
