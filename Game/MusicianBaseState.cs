/*
 * Base for all musician states, holding the owning musician and empty lifecycle hooks for
 * subclasses.
 */
using YOLO;

public class MusicianBaseState : IState
{
	protected Musician musician;

	public MusicianBaseState(Musician musician)
	{
		this.musician = musician;
	}
    
	public virtual void Enter() {}
	public virtual void OnUpdate() {}
	public virtual void OnFixedUpdate() {}
	public virtual void Exit() {}
}
