/*
 * Lists the two ways a tween can be stopped, named as they stand.
 */
namespace YOLO
{
    public enum TweenerStopBehavior { CompleteAndInvokeCallbacks, JustKill }
}
