// Stand-in for Unity's 2D physics, kept simple: Rigidbody2D (gravity, velocity, AddForce), circle, box
// and polygon colliders, trigger and collision messages once per contact, Physics2D.IgnoreCollision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;

		/// <summary>Mass 1; Force acts for one fixed step of 0.02 s.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			// No mass is kept, so a Force of (0, 50) adds 1 to the y velocity of every body, while
			// Unity divides by the body's mass.
			velocity += mode == ForceMode2D.Force ? force * 0.02f : force;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		/// <summary>World-space box around the shape: centre and half size.</summary>
		internal abstract void Box(out Vector2 center, out Vector2 half);
		internal virtual float Radius { get { return -1; } }

		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				Rigidbody2D body = null;
				for (var t = transform; t != null && body == null; t = t.parent) body = t.GetComponent<Rigidbody2D>();
				return body;
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
		internal override void Box(out Vector2 center, out Vector2 half) { center = transform.position; half = new Vector2(radius, radius); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override void Box(out Vector2 center, out Vector2 half) { center = transform.position; half = size * 0.5f; }
	}

	/// <summary>Taken as the box around its points.</summary>
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override void Box(out Vector2 center, out Vector2 half)
		{
			// The extremes start at 0, so the box always takes in the transform's position, and
			// the shape is tested as this box instead of as a polygon. Here, as for the other
			// colliders, the transform's scale and rotation are not applied, unlike in Unity.
			float minX = 0, maxX = 0, minY = 0, maxY = 0;
			foreach (var p in points)
			{
				minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
				minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
			}
			center = (Vector2)transform.position + new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
			half = new Vector2((maxX - minX) / 2, (maxY - minY) / 2);
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		internal Collision2D(Collider2D other) { collider = other; }
	}

	public static class Physics2D
	{
		static readonly HashSet<Tuple<Collider2D, Collider2D>> ignored = new HashSet<Tuple<Collider2D, Collider2D>>();
		static HashSet<Tuple<Collider2D, Collider2D>> contacts = new HashSet<Tuple<Collider2D, Collider2D>>();
		const float Gravity = -9.81f;

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
		{
			if (collider1 == null || collider2 == null) return;
			ignored.Add(Tuple.Create(collider1, collider2));
			ignored.Add(Tuple.Create(collider2, collider1));
		}

		internal static void Reset()
		{
			ignored.Clear();
			contacts.Clear();
		}

		static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
		}

		/// <summary>Integrates the bodies, then sends Enter messages for pairs that start to overlap; on a collision a body moving into the other bounces off it.</summary>
		internal static void Step(float dt)
		{
			var colliders = new List<Collider2D>();
			var hasBody = new List<bool>();
			foreach (var c in Engine.components.ToArray())
			{
				var body = c as Rigidbody2D;
				if (body != null && Live(body))
				{
					body.velocity += new Vector2(0, Gravity * body.gravityScale * dt);
					body.transform.position += (Vector3)(body.velocity * dt);
				}
				var collider = c as Collider2D;
				if (collider != null && collider.enabled && Live(collider))
				{
					colliders.Add(collider);
					hasBody.Add(collider.attachedRigidbody != null);
				}
			}
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			var entered = new List<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Colliders keep their creation order, so a pair is the same tuple from frame to frame.
					var pair = Tuple.Create(colliders[i], colliders[j]);
					if (ignored.Contains(pair) || (!hasBody[i] && !hasBody[j])) continue;
					if (!Overlap(pair.Item1, pair.Item2)) continue;
					now.Add(pair);
					if (!contacts.Contains(pair)) entered.Add(pair);
				}
			contacts = now;
			// Only Enter messages are sent; there is no Stay or Exit message as in Unity, and
			// overlapping solid colliders are never pushed apart.
			foreach (var pair in entered)
			{
				Collider2D a = pair.Item1, b = pair.Item2;
				if (a.isTrigger || b.isTrigger)
				{
					Engine.Send(a.gameObject, "OnTriggerEnter2D", b, true);
					Engine.Send(b.gameObject, "OnTriggerEnter2D", a, true);
					continue;
				}
				Bounce(a, b);
				Bounce(b, a);
				Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b), true);
				Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a), true);
			}
		}

		/// <summary>A body moving into the other has its velocity reflected along the line between the centres; one moving away keeps it.</summary>
		static void Bounce(Collider2D self, Collider2D other)
		{
			var body = self.attachedRigidbody;
			if (body == null) return;
			Vector2 from, to, half;
			self.Box(out from, out half);
			other.Box(out to, out half);
			Vector2 n = to - from;
			float length = n.x * n.x + n.y * n.y, into = body.velocity.x * n.x + body.velocity.y * n.y;
			// The velocity's part along the line between the centres is reversed, which makes a
			// full bounce, while Unity by default uses no bounciness. For example, velocity (0,
			// -4) toward a box straight below gives (0, 4).
			if (length > 0 && into > 0) body.velocity -= n * (2 * into / length);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 ca, ha, cb, hb;
			a.Box(out ca, out ha);
			b.Box(out cb, out hb);
			if (a.Radius >= 0 && b.Radius >= 0)
			{
				Vector2 d = ca - cb;
				return d.x * d.x + d.y * d.y < (a.Radius + b.Radius) * (a.Radius + b.Radius);
			}
			if (a.Radius >= 0 || b.Radius >= 0)
			{
				Vector2 circle = a.Radius >= 0 ? ca : cb, center = a.Radius >= 0 ? cb : ca, half = a.Radius >= 0 ? hb : ha;
				float r = Math.Max(a.Radius, b.Radius);
				float dx = circle.x - Math.Max(center.x - half.x, Math.Min(circle.x, center.x + half.x));
				float dy = circle.y - Math.Max(center.y - half.y, Math.Min(circle.y, center.y + half.y));
				return dx * dx + dy * dy < r * r;
			}
			return Math.Abs(ca.x - cb.x) < ha.x + hb.x && Math.Abs(ca.y - cb.y) < ha.y + hb.y;
		}
	}
}
