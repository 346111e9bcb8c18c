/*
 * Plays its transitions forward (in) or backward (out) over time on itself and its children. The
 * starting alphas are stored in childrenMaxAlpha: the renderers first, then (from imageStartIndex)
 * the canvas groups, or the images where there is no canvas group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TransitionalObjects
{
    public class TransitionalObject : MonoBehaviour
    {
        public AlphaTransition alphaTransition;
        public ColourTransition colourTransition;
        public ScalingTransition scalingTransition;

        public Image[] affectedImages;
        public CanvasGroup[] affectedCanvasGroups;
        public Renderer[] affectedRenderers;
        public float[] childrenMaxAlpha;
        public int imageStartIndex;

        private bool initialised;
        private int direction;          // 1 playing in, -1 playing out, 0 still
        private bool fadedOut;
        private bool deactivateWhenFadedOut;

        void Awake()
        {
            Initialise();
        }

        void Update()
        {
            if (direction == 0) return;

            bool finished = true;
            foreach (BaseTransition transition in Transitions())
            {
                // A zero duration still runs a moment, so it ends shown when playing in.
                transition.currentTime = Mathf.Clamp(transition.currentTime + direction * Time.deltaTime, 0f, Mathf.Max(transition.duration, 1e-4f));
                transition.Transition();
                if (direction > 0 ? transition.currentTime < transition.duration : transition.currentTime > 0f)
                {
                    finished = false;
                }
            }

            if (finished)
            {
                if (direction < 0)
                {
                    FinishFadeOut();
                }
                direction = 0;
            }
        }

        public void TriggerTransition()
        {
            Initialise();
            deactivateWhenFadedOut = false;
            fadedOut = false;

            // Part way through a fade out it turns back from where it is; otherwise it starts over.
            if (direction >= 0)
            {
                foreach (BaseTransition transition in Transitions())
                {
                    transition.currentTime = 0f;
                    transition.Transition();
                }
            }
            direction = 1;
        }

        public void TriggerFadeOut(bool deactivateWhenDone)
        {
            Initialise();
            deactivateWhenFadedOut = deactivateWhenDone;

            // An inactive object gets no updates, and a faded one has nothing left to fade.
            if (!gameObject.activeInHierarchy || (fadedOut && direction == 0))
            {
                direction = 0;
                FinishFadeOut();
                return;
            }

            // Standing still and shown: fade out from the end.
            if (direction == 0)
            {
                foreach (BaseTransition transition in Transitions())
                {
                    transition.currentTime = transition.duration;
                }
            }
            direction = -1;
        }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        private void Initialise()
        {
            if (initialised) return;
            initialised = true;

            // A canvas group fades the images under it, so the images are taken only where there
            // is none; AlphaTransition reads the images' alphas from imageStartIndex, then the groups'.
            affectedCanvasGroups = GetComponentsInChildren<CanvasGroup>(true);
            affectedImages = affectedCanvasGroups.Length > 0 ? new Image[0] : GetComponentsInChildren<Image>(true);
            affectedRenderers = GetComponentsInChildren<Renderer>(true);

            childrenMaxAlpha = new float[affectedRenderers.Length + affectedImages.Length + affectedCanvasGroups.Length];
            int index = 0;
            foreach (Renderer rend in affectedRenderers)
            {
                childrenMaxAlpha[index++] = rend.material.color.a;
            }
            imageStartIndex = index;
            foreach (Image image in affectedImages)
            {
                childrenMaxAlpha[index++] = image.color.a;
            }
            foreach (CanvasGroup group in affectedCanvasGroups)
            {
                childrenMaxAlpha[index++] = group.alpha;
            }

            foreach (BaseTransition transition in Transitions())
            {
                transition.parent = this;
                transition.Initialise();
            }
            fadedOut = alphaTransition != null && alphaTransition.startFaded;
        }

        private IEnumerable<BaseTransition> Transitions()
        {
            if (alphaTransition != null) yield return alphaTransition;
            if (colourTransition != null) yield return colourTransition;
            if (scalingTransition != null) yield return scalingTransition;
        }

        private void FinishFadeOut()
        {
            fadedOut = true;
            if (deactivateWhenFadedOut)
            {
                deactivateWhenFadedOut = false;
                gameObject.SetActive(false);
            }
        }
    }
}
