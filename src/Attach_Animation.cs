/*
 * When an Animator state is entered, fades in the named DragonBones animation on this object's
 * armature, using the configured fade time and play count, then sets its playback speed through
 * timeScale.
 */
using System;

using Random = UnityEngine.Random;
using UnityEngine;

public class Attach_Animation : StateMachineBehaviour
{
    public string animationName;
    public float speed;
    public int playTime;
    public float fadeItTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        var armature = animator.GetComponent<DragonBones.UnityArmatureComponent>();
        var aniState = armature.animation.FadeIn(animationName, fadeItTime, playTime, 0, null, DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        aniState.timeScale = speed;
    }
}
