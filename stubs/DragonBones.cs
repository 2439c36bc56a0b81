// Stands in for DragonBones, the skeletal animation runtime: no armature is drawn; FadeIn only records
// the animation that plays.
using UnityEngine;

namespace DragonBones
{
	public enum AnimationFadeOutMode { SameLayerAndGroup }

	public class AnimationState
	{
		public string name;
		public float timeScale = 1;
	}

	public class Animation
	{
		public AnimationState lastAnimationState;

		public AnimationState FadeIn(string animationName, float fadeInTime, int playTimes, int layer, string group, AnimationFadeOutMode fadeOutMode)
		{
			return lastAnimationState = new AnimationState { name = animationName };
		}
	}

	public class UnityArmatureComponent : MonoBehaviour
	{
		public Animation animation = new Animation();
	}
}
