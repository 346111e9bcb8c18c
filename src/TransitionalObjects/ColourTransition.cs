/*
 * Tints the parent's images with a colour blended between a start and an end colour by the
 * transition fraction. Canvas groups take only the alpha of that colour.
 */
using UnityEngine;

namespace TransitionalObjects
{
    public class ColourTransition : BaseTransition
    {
        public Color startColour, endColour;

        protected override void Transition(float transitionPercentage)
        {
            SetColour(TransitionalObject.Lerp(startColour, endColour, transitionPercentage));
        }

        void SetColour(Color colour)
        {
            for (int i = 0; i < parent.affectedImages.Length; i++)
            {
                parent.affectedImages[i].color = colour;
            }

            for (int i = 0; i < parent.affectedCanvasGroups.Length; i++)
            {
                // A canvas group has no colour, so it uses only the alpha of the blend.
                parent.affectedCanvasGroups[i].alpha = colour.a;
            }
        }

        /// <summary>
        /// The other transition must be a ColourTransition, or the cast throws.
        /// </summary>
        public override void Clone(BaseTransition other)
        {
            base.Clone(other);

            ColourTransition tempTrans = (ColourTransition)other;
            this.startColour = tempTrans.startColour;
            this.endColour = tempTrans.endColour;
        }
    }
}
