/*
 * The common part of a transition: its owner, its duration and how far it has run. Transition()
 * turns the time run into a fraction from 0 to 1 and hands it to the subclass.
 */
using System;
using UnityEngine;

namespace TransitionalObjects
{
    [Serializable]
    public abstract class BaseTransition
    {
        public TransitionalObject parent;
        public float duration = 0.5f;
        public float currentTime;

        public virtual void Initialise()
        {
            currentTime = 0f;
        }

        public void Transition()
        {
            // A zero duration jumps straight to the end once any time has run.
            float fraction = duration > 0f ? Mathf.Clamp01(currentTime / duration) : (currentTime > 0f ? 1f : 0f);
            Transition(fraction);
        }

        protected abstract void Transition(float transitionPercentage);

        public virtual void Clone(BaseTransition other)
        {
            this.duration = other.duration;
            this.currentTime = other.currentTime;
        }
    }
}
