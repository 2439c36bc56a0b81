// Stands in for DOTween, the tweening library: DOMove moves a transform in a straight line, frame by frame.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOMove(this Transform target, Vector3 endValue, float duration)
		{
			var move = target.gameObject.AddComponent<Move>();
			move.from = target.position;
			move.to = endValue;
			move.duration = duration;
		}

		class Move : MonoBehaviour
		{
			public Vector3 from, to;
			public float duration, elapsed;

			void Update()
			{
				elapsed += Time.deltaTime;
				transform.position = Vector3.Lerp(from, to, elapsed / duration);
				if (elapsed >= duration) Destroy(this);
			}
		}
	}
}
