/*
 * Declares the state lifecycle: enter, per-frame and fixed-step updates, then exit.
 */
namespace YOLO
{
	public interface IState
	{
		void Enter();
		void OnUpdate();
		void OnFixedUpdate();
		void Exit();
	}
}
