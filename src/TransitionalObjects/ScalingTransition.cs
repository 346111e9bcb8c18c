/*
 * Scales the parent's transform linearly from a start scale to an end scale by the transition
 * fraction.
 */
using UnityEngine;

namespace TransitionalObjects
{
    public class ScalingTransition : BaseTransition
    {
        public Vector3 startPoint = Vector3.zero;
        public Vector3 endPoint = Vector3.one;

        protected override void Transition(float transitionPercentage)
        {
            // A fraction of 0.5 between zero and one gives a local scale of 0.5 on each axis.
            parent.transform.localScale = startPoint + (endPoint - startPoint) * transitionPercentage;
        }

        public override void Clone(BaseTransition other)
        {
            base.Clone(other);

            ScalingTransition scaleTrans = (ScalingTransition)other;
            this.startPoint = scaleTrans.startPoint;
            this.endPoint = scaleTrans.endPoint;
        }
    }
}
