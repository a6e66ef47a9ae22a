/*
 * Plays a transition effect around scene loads, using an ISceneTransitionFX found on this object
 * or its children. It runs the enter effect when the scene starts. LoadScene plays the exit effect
 * and only then loads the new scene. While enabled, it registers itself with ServiceLocator for
 * menu actions to find.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace YOLO
{
    public class SceneTransition : MonoBehaviour
    {
        private ISceneTransitionFX transitionBehaviour;

        private void Awake()
        {
            transitionBehaviour = GetComponentInChildren<ISceneTransitionFX>();
        }

        private void OnEnable()
        {
            ServiceLocator.Instance.Add(this);
        }

        private void OnDisable()
        {
            ServiceLocator.Instance.Remove<SceneTransition>();
        }

        private void Start()
        {
            // Runs the enter effect with no follow-up action, such as fading in from the cover
            // color.
            transitionBehaviour.Enter(null);
        }

        public void LoadScene(string name)
        {
            // The scene loads only from the exit callback, so the effect finishes before the
            // current scene is replaced.
            transitionBehaviour.Exit(() =>
            {
                SceneManager.LoadScene(name);
            });
        }
    }
}
