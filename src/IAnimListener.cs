/*
 * Contract for objects notified when one of their listed animation clips ends.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IAnimListener
{
    List<AnimationClip> AnimationSenders { get; }
    void OnAnimationEnd(AnimationClip sender);
}
