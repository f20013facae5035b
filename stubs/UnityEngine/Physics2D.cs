// Stand-in for the game engine's 2D physics (UnityEngine): axis-aligned boxes (rotation ignored),
// bodies moved by velocity and gravity, pushed out of solid boxes, and the trigger and collision
// messages sent to both objects.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Every body here falls under gravity and keeps its velocity, with no mass, drag, gravity
	/// scale or body type. In Unity a kinematic or static Rigidbody2D is not moved by gravity.
	/// </summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		internal Vector2 Center(Vector3 at) { return new Vector2(at.x + offset.x, at.y + offset.y); }
	}

	/// <summary>The engine's 3D box collider, used by interface buttons: only enabled.</summary>
	public class BoxCollider : Behaviour { }

	public struct ContactPoint2D {
		public Vector2 point;
	}

	public class Collision2D {
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);
		private static Dictionary<(BoxCollider2D, BoxCollider2D), Vector2> touching = new Dictionary<(BoxCollider2D, BoxCollider2D), Vector2>();
		private static HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		private static bool Overlap(BoxCollider2D a, Vector2 ac, BoxCollider2D b, Vector2 bc) {
			return Math.Abs(ac.x - bc.x) < (a.size.x + b.size.x) / 2 && Math.Abs(ac.y - bc.y) < (a.size.y + b.size.y) / 2;
		}

		internal static void Step(float dt) {
			List<BoxCollider2D> boxes = new List<BoxCollider2D>();
			foreach (GameObject root in Engine.roots.ToArray()) {
				foreach (BoxCollider2D box in root.GetComponentsInChildren<BoxCollider2D>()) if (box.enabled) boxes.Add(box);
			}
			Dictionary<Rigidbody2D, Vector3> before = new Dictionary<Rigidbody2D, Vector3>();
			foreach (BoxCollider2D box in boxes) {
				Rigidbody2D body = box.GetComponent<Rigidbody2D>();
				if (body == null || before.ContainsKey(body)) continue;
				before[body] = body.transform.position;
				body.velocity = body.velocity + gravity * dt;
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}

			Dictionary<(BoxCollider2D, BoxCollider2D), Vector2> nowTouching = new Dictionary<(BoxCollider2D, BoxCollider2D), Vector2>();
			foreach (BoxCollider2D a in boxes) {
				Rigidbody2D body = a.GetComponent<Rigidbody2D>();
				if (body == null || a.isTrigger) continue;
				// Every box overlapped before the first push is touched, even where that push
				// already freed the body from it.
				List<BoxCollider2D> hit = boxes.FindAll(b => !b.isTrigger && b.gameObject != a.gameObject && Overlap(a, a.Center(a.transform.position), b, b.Center(b.transform.position)));
				foreach (BoxCollider2D b in hit) nowTouching[Pair(a, b)] = PushOut(body, a, b, before[body]);
			}

			HashSet<(BoxCollider2D, BoxCollider2D)> nowOverlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			foreach (BoxCollider2D a in boxes) {
				foreach (BoxCollider2D b in boxes) {
					if (a.id >= b.id || !(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
					if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a, a.Center(a.transform.position), b, b.Center(b.transform.position))) nowOverlapping.Add(Pair(a, b));
				}
			}

			foreach (var pair in nowOverlapping) Both(pair, overlapping.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in overlapping) if (!nowOverlapping.Contains(pair)) Both(pair, "OnTriggerExit2D");
			// Only Enter and Exit messages are sent for collisions. Unity also sends
			// OnCollisionStay2D on every step while two colliders keep touching.
			foreach (var pair in nowTouching.Keys) if (!touching.ContainsKey(pair)) Collide(pair, nowTouching[pair], "OnCollisionEnter2D");
			foreach (var pair in touching.Keys) if (!nowTouching.ContainsKey(pair)) Collide(pair, touching[pair], "OnCollisionExit2D");
			overlapping = nowOverlapping;
			touching = nowTouching;
		}

		private static (BoxCollider2D, BoxCollider2D) Pair(BoxCollider2D a, BoxCollider2D b) {
			return a.id < b.id ? (a, b) : (b, a);
		}

		/// <summary>A body that was beside the box before this step (level with it, not above or
		/// below) is pushed out sideways, else up or down; that part of its velocity stops. Gives
		/// the contact point.</summary>
		private static Vector2 PushOut(Rigidbody2D body, BoxCollider2D a, BoxCollider2D b, Vector3 from) {
			Vector2 ac = a.Center(a.transform.position), bc = b.Center(b.transform.position), was = a.Center(from);
			bool inside = Overlap(a, ac, b, bc);
			float halfW = (a.size.x + b.size.x) / 2, halfH = (a.size.y + b.size.y) / 2;
			Vector3 p = body.transform.position;
			float left = Math.Max(ac.x - a.size.x / 2, bc.x - b.size.x / 2), right = Math.Min(ac.x + a.size.x / 2, bc.x + b.size.x / 2);
			float bottom = Math.Max(ac.y - a.size.y / 2, bc.y - b.size.y / 2), top = Math.Min(ac.y + a.size.y / 2, bc.y + b.size.y / 2);
			if (halfH - Math.Abs(was.y - bc.y) > 0.01f && halfW - Math.Abs(was.x - bc.x) < 0.01f) {
				float side = ac.x < bc.x ? -1 : 1;
				if (inside) {
					p.x += bc.x + side * halfW - ac.x;
					if (body.velocity.x * side < 0) body.velocity.x = 0;
					body.transform.position = p;
				}
				return new Vector2(side < 0 ? bc.x - b.size.x / 2 : bc.x + b.size.x / 2, (bottom + top) / 2);
			}
			float up = ac.y < bc.y ? -1 : 1;
			if (inside) {
				p.y += bc.y + up * halfH - ac.y;
				if (body.velocity.y * up < 0) body.velocity.y = 0;
				body.transform.position = p;
			}
			return new Vector2((left + right) / 2, up > 0 ? bc.y + b.size.y / 2 : bc.y - b.size.y / 2);
		}

		private static void Both((BoxCollider2D, BoxCollider2D) pair, string message) {
			if (pair.Item1.destroyed || pair.Item2.destroyed) return;
			Engine.Send(pair.Item1.gameObject, message, pair.Item2, true, false);
			Engine.Send(pair.Item2.gameObject, message, pair.Item1, true, false);
		}

		private static void Collide((BoxCollider2D, BoxCollider2D) pair, Vector2 point, string message) {
			if (pair.Item1.destroyed || pair.Item2.destroyed) return;
			ContactPoint2D[] contacts = { new ContactPoint2D { point = point } };
			Engine.Send(pair.Item1.gameObject, message, new Collision2D { gameObject = pair.Item2.gameObject, contacts = contacts }, true, false);
			Engine.Send(pair.Item2.gameObject, message, new Collision2D { gameObject = pair.Item1.gameObject, contacts = contacts }, true, false);
		}
	}
}
