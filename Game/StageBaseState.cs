/*
 * Base for stage states: each one fetches the Stage on its own GameObject and overrides only the
 * hooks it needs.
 */
using UnityEngine;
using YOLO;

public class StageBaseState : MonoBehaviour, IState
{
	protected Stage stage;

	protected virtual void Awake()
	{
		this.stage = this.GetComponent<Stage>();
	}

	public virtual void Enter()
	{
	}

	public virtual void OnUpdate()
	{
	}

	public virtual void OnFixedUpdate()
	{
	}

	public virtual void Exit()
	{
	}
}
