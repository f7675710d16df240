// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions): DOLocalMove(X/Y), DOScale, DOLocalRotate, DORotate.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 a = target.localPosition;
				return k => target.localPosition = Snap(a * (1 - k) + endValue * k, snapping);
			});
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				float a = target.localPosition.x;
				return k => { Vector3 p = target.localPosition; p.x = a * (1 - k) + endValue * k; target.localPosition = Snap(p, snapping); };
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				float a = target.localPosition.y;
				return k => { Vector3 p = target.localPosition; p.y = a * (1 - k) + endValue * k; target.localPosition = Snap(p, snapping); };
			});
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 a = target.localScale;
				return k => target.localScale = a * (1 - k) + endValue * k;
			});
		}

		// Fast: the shortest way round.
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// mode is ignored here, and both rotations slerp the shortest way. In DOTween,
			// FastBeyond360 can turn past a full circle.
			return new Tweener(target, duration, () =>
			{
				Quaternion a = target.localRotation, b = Quaternion.Euler(endValue);
				return k => target.localRotation = Quaternion.SlerpUnclamped(a, b, k);
			});
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener(target, duration, () =>
			{
				Quaternion a = target.rotation, b = Quaternion.Euler(endValue);
				return k => target.rotation = Quaternion.SlerpUnclamped(a, b, k);
			});
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
		}
	}
}
