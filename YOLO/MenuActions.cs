/*
 * Three IMenuAction implementations for menu options: one writes its serialized message to the
 * Unity log, one loads a named scene through the registered SceneTransition, and one quits the
 * application.
 */
using UnityEngine;

namespace YOLO
{
    public class MenuDebugLogAction : MonoBehaviour, IMenuAction
    {
        [SerializeField]
        private string logMessage;

        public void Execute()
        {
            Debug.Log(logMessage);
        }
    }

    public class MenuLoadSceneAction : MonoBehaviour, IMenuAction
    {
        [SerializeField]
        private string sceneName;

        public void Execute()
        {
            // Looks up the SceneTransition that registers itself with ServiceLocator while
            // enabled, so the scene must load through its exit effect rather than at once.
            SceneTransition transition = ServiceLocator.Instance.Get<SceneTransition>();
            transition.LoadScene(sceneName);
        }
    }

    public class MenuQuitAction : MonoBehaviour, IMenuAction
    {
        public void Execute()
        {
            Application.Quit();
        }
    }
}
