/*
 * Scene transition that fades a child Image between a cover color and clear. Enter fades from the
 * color to clear, and Exit fades from clear to the color. A coroutine animates each fade and
 * invokes the callback once it finishes. Fades are timed with unscaled time, so they keep running
 * when Time.timeScale is 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace YOLO
{
    public class SceneTransitionFadeFX : MonoBehaviour, ISceneTransitionFX
    {
        [SerializeField]
        private Color color = Color.black;

        [SerializeField]
        private float fadeTime = 1f;

        private Image fadeImage;

        private void Awake()
        {
            fadeImage = GetComponentInChildren<Image>();
            fadeImage.color = color;
        }

        public void Enter(System.Action callback)
        {
            fadeImage.color = color;
            StartCoroutine(FadeAndCallback(color, Color.clear, callback));
        }

        public void Exit(System.Action callback)
        {
            // Stops an enter fade still running, so it cannot fight the exit fade over the image
            // color.
            StopAllCoroutines();
            fadeImage.color = Color.clear;
            StartCoroutine(FadeAndCallback(Color.clear, color, callback));
        }

        private IEnumerator FadeAndCallback(Color startColor, Color endColor, System.Action callback)
        {
            // Yielding the nested coroutine waits for it to finish before the callback runs.
            yield return StartCoroutine(DoLerp(startColor, endColor));
            callback?.Invoke();
        }

        private IEnumerator DoLerp(Color startColor, Color endColor)
        {
            float timeElapsed = 0;
            float totalTime = fadeTime;
            while (timeElapsed < totalTime)
            {
                // With fadeTime 1 and frames of 0.4 seconds, t goes 0.4, 0.8, then 1.2, which
                // Color.Lerp clamps to 1 and which ends the loop. With fadeTime 0 or less, the
                // loop does not run and the image keeps its start color.
                timeElapsed += Time.unscaledDeltaTime;
                // Color.Lerp clamps t to the range 0 to 1, so the last step lands exactly on
                // endColor.
                fadeImage.color = Color.Lerp(startColor, endColor, timeElapsed / totalTime);
                yield return null;
            }
        }
    }
}
