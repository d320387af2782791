// Small replacement for the DragonBones animation plugin, written from the game's calls: an
// UnityArmatureComponent whose animation Play(name, playTimes) records the playing clip; every
// clip lasts AnimationLength seconds of frame time while the object is active, and each loop's end
// raises "loopComplete" to the listeners (playTimes 0 or less loops for ever; after the last of a
// set count "complete" follows and the clip stops). Reset and Stop end the clip without events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class EventObject
    {
        public const string COMPLETE = "complete";
        public const string LOOP_COMPLETE = "loopComplete";
        public AnimationState animationState;
    }

    public class AnimationState
    {
        public string name;
        internal int playTimes, loops;
        internal float time;
    }

    public class Animation
    {
        internal readonly UnityArmatureComponent owner;
        internal AnimationState state;
        internal readonly Dictionary<string, Action<string, EventObject>> listeners = new Dictionary<string, Action<string, EventObject>>();
        internal Animation(UnityArmatureComponent owner) { this.owner = owner; }

        public AnimationState Play(string animationName, int playTimes = -1) =>
            state = new AnimationState { name = animationName, playTimes = playTimes };
        public void Reset() => state = null;
        public void Stop(string animationName) { if (animationName == null || state?.name == animationName) state = null; }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public const float AnimationLength = 1f;
        Animation _animation;

        // A copy made by Instantiate gets its own animation state and listeners.
        public Animation animation => _animation != null && _animation.owner == this ? _animation : (_animation = new Animation(this));

        public void AddEventListener(string type, Action<string, EventObject> listener)
        {
            animation.listeners.TryGetValue(type, out var l);
            animation.listeners[type] = l + listener;
        }

        void Update()
        {
            var s = animation.state;
            if (s == null || (s.time += Time.deltaTime) < AnimationLength) return;
            s.time -= AnimationLength;
            s.loops++;
            bool last = s.playTimes > 0 && s.loops >= s.playTimes;
            if (last) animation.state = null;
            Raise(EventObject.LOOP_COMPLETE, s);
            if (last) Raise(EventObject.COMPLETE, s);
        }

        void Raise(string type, AnimationState s)
        {
            if (animation.listeners.TryGetValue(type, out var l)) l?.Invoke(type, new EventObject { animationState = s });
        }
    }
}
