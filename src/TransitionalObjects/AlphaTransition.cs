/*
 * Fades the parent's images, canvas groups and renderers by multiplying each one's stored maximum
 * alpha by the transition fraction. It can optionally start fully faded.
 */
using UnityEngine;

namespace TransitionalObjects
{
    [System.Serializable]
    public class AlphaTransition : BaseTransition
    {
        public bool startFaded;

        public override void Initialise()
        {
            // Running the base transition at time zero, before the base setup, puts every element
            // in its faded state.
            if (startFaded)
            {
                //set to 0 alpha
                this.currentTime = 0f;
                Transition();
            }

            base.Initialise();
        }

        protected override void Transition(float transitionPercentage)
        {
            for (int i = 0; i < parent.affectedImages.Length; i++)
            {
                // Only alpha changes and r, g and b are kept. For example, a fraction of 0.5 on a
                // stored maximum of 0.8 gives an alpha of 0.4.
                parent.affectedImages[i].color = new Color(parent.affectedImages[i].color.r, parent.affectedImages[i].color.g, parent.affectedImages[i].color.b, transitionPercentage * parent.childrenMaxAlpha[parent.imageStartIndex + i]);
            }

            for (int i = 0; i < parent.affectedCanvasGroups.Length; i++)
            {
                parent.affectedCanvasGroups[i].alpha = transitionPercentage * parent.childrenMaxAlpha[parent.imageStartIndex + parent.affectedImages.Length + i];
            }

            for (int i = 0; i < parent.affectedRenderers.Length; i++)
            {
                parent.affectedRenderers[i].material.color = new Color(parent.affectedRenderers[i].material.color.r, parent.affectedRenderers[i].material.color.g, parent.affectedRenderers[i].material.color.b, transitionPercentage * (parent.childrenMaxAlpha[i]));
            }
        }

        /// <summary>
        /// The other transition must be an AlphaTransition, or the cast throws.
        /// </summary>
        public override void Clone(BaseTransition other)
        {
            base.Clone(other);

            AlphaTransition alphaTrans = (AlphaTransition)other;
            this.startFaded = alphaTrans.startFaded;
        }
    }
}
