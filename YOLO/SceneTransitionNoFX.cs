/*
 * Scene transition with no effect, which invokes each callback at once.
 */
using UnityEngine;

namespace YOLO
{
    public class SceneTransitionNoFX : MonoBehaviour, ISceneTransitionFX
    {
        public void Enter(System.Action callback)
        {
            callback?.Invoke();
        }

        public void Exit(System.Action callback)
        {
            callback?.Invoke();
        }
    }
}
