// Stand-in for DOTween (DG.Tweening), the tweening engine: each tween moves its Transform from
// where it is when the tween starts to the end value over its duration (DOTween's default ease,
// OutQuad), updated every frame by the DOTween object on the frame loop, and then calls its
// OnComplete. A Sequence runs its callbacks in the order they were appended. A tween whose
// Transform is destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal TweenCallback onComplete;
		internal bool killed;

		// Moves the tween on by deltaTime seconds; true once it has ended.
		internal abstract bool Advance(float deltaTime);
	}

	public sealed class Tweener : Tween
	{
		readonly Transform target;
		readonly float duration;
		readonly Action start;
		readonly Action<float> apply;
		float elapsed;
		bool started;

		internal Tweener(Transform target, float duration, Action start, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.start = start;
			this.apply = apply;
		}

		internal override bool Advance(float deltaTime)
		{
			if (target == null)
			{
				killed = true;
				return true;
			}
			if (!started)
			{
				started = true;
				start();
			}
			elapsed += deltaTime;
			float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
			apply(t * (2f - t));
			return t >= 1f;
		}
	}

	public sealed class Sequence : Tween
	{
		internal readonly List<TweenCallback> callbacks = new List<TweenCallback>();

		internal override bool Advance(float deltaTime)
		{
			foreach (TweenCallback callback in callbacks)
			{
				callback();
			}
			return true;
		}
	}

	public static class DOTween
	{
		public static void Init()
		{
			DOTweenComponent.Run<Tween>(null);
		}

		public static Sequence Sequence()
		{
			return DOTweenComponent.Run(new Sequence());
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.callbacks.Add(callback);
			return s;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = endValue;
			return DOTweenComponent.Run(new Tweener(target, duration, () => from = target.position,
				t => target.position = Between(from, endValue, t)));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			float from = endValue;
			return DOTweenComponent.Run(new Tweener(target, duration, () => from = target.position.x,
				t => target.position = new Vector3(from + (endValue - from) * t, target.position.y, target.position.z)));
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			float from = endValue;
			return DOTweenComponent.Run(new Tweener(target, duration, () => from = target.position.y,
				t => target.position = new Vector3(target.position.x, from + (endValue - from) * t, target.position.z)));
		}

		public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
		{
			Quaternion from = endValue;
			return DOTweenComponent.Run(new Tweener(target, duration, () => from = target.rotation,
				t => target.rotation = Between(from, endValue, t)));
		}

		static Vector3 Between(Vector3 from, Vector3 to, float t)
		{
			return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}

		// Along the shorter way round, normalized.
		static Quaternion Between(Quaternion from, Quaternion to, float t)
		{
			float sign = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w < 0f ? -1f : 1f;
			float x = from.x + (to.x * sign - from.x) * t;
			float y = from.y + (to.y * sign - from.y) * t;
			float z = from.z + (to.z * sign - from.z) * t;
			float w = from.w + (to.w * sign - from.w) * t;
			float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return new Quaternion(x / length, y / length, z / length, w / length);
		}
	}

	// The [DOTween] object: kept across scene loads, it moves every running tween each frame.
	sealed class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent current;
		readonly List<Tween> running = new List<Tween>();

		internal static T Run<T>(T tween) where T : Tween
		{
			if (current == null)
			{
				GameObject owner = new GameObject("[DOTween]");
				DontDestroyOnLoad(owner);
				current = owner.AddComponent<DOTweenComponent>();
			}
			if (tween != null)
			{
				current.running.Add(tween);
			}
			return tween;
		}

		void Update()
		{
			foreach (Tween tween in running.ToArray())
			{
				if (tween.Advance(Time.deltaTime))
				{
					running.Remove(tween);
					if (!tween.killed && tween.onComplete != null)
					{
						tween.onComplete();
					}
				}
			}
		}
	}
}
