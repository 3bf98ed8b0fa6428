// Plain stand-in for the Unity engine's Animator: not the engine. The host gives each animator its
// clips; the first clip is the default state, and a clip that does not loop goes back to it at its
// end. Events are sent as messages to the animator's object as the clip passes them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;

        public AnimationEvent(float time, string functionName, int intParameter = 0)
        {
            this.time = time;
            this.functionName = functionName;
            this.intParameter = intParameter;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool isLooping;
        public AnimationEvent[] events;

        public AnimationClip(string name, float length, bool isLooping, params AnimationEvent[] events)
        {
            this.name = name;
            this.length = length;
            this.isLooping = isLooping;
            this.events = events;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float time;
        [NonSerialized] Dictionary<string, bool> parameters;

        /// <summary>
        /// Host-facing: gives this animator its clips, the first being the default state.
        /// </summary>
        public void SetClips(params AnimationClip[] given)
        {
            clips = new List<AnimationClip>(given);
            current = given.Length > 0 ? given[0] : null;
            time = 0;
        }

        /// <summary>
        /// As in the engine, a state that is already playing goes on rather than restart.
        /// </summary>
        public void Play(string stateName)
        {
            if (current == null || current.name != stateName)
                Play(stateName, -1, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = clips.Find(c => c.name == stateName);
            if (clip == null)
                return;
            current = clip;
            time = normalizedTime * clip.length;
        }

        public void SetBool(string name, bool value) => (parameters ??= new Dictionary<string, bool>())[name] = value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = current == null ? 0 : time / current.length };

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            current == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = current } };

        internal void Advance(float delta)
        {
            AnimationClip clip = current;
            if (clip == null || delta * speed <= 0)
                return;
            float from = time;
            time += delta * speed;
            foreach (AnimationEvent e in clip.events)
                if (e.time > from && e.time <= time && current == clip)
                    Host.SendMessage(gameObject, e.functionName, e.intParameter);
            if (current != clip || time < clip.length)
                return;
            if (clip.isLooping)
                time %= clip.length;
            else
                Play(clips[0].name, -1, 0);
        }
    }
}
