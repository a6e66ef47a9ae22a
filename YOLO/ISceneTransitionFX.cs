/*
 * Declares scene transition effects that call back once their exit or enter finishes.
 */
namespace YOLO
{
    public interface ISceneTransitionFX
    {
        void Exit(System.Action callback);
        void Enter(System.Action callback);
    }
}
