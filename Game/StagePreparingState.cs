/// <summary>
/// Shows the rule set, spawns the band and starts the music, then hands the musicians out one at a time
/// until all of them are on stage.
/// </summary>
public class StagePreparingState : StageBaseState
{
	public override void Enter()
	{
		var ruleSet = this.stage.GetCurrentRuleSet();
		this.stage.Data.title.text = string.Join("\n", ruleSet.title);
		this.stage.Data.subtitle.text = string.Join("\n", ruleSet.subtitle);
		this.stage.musicianManager.SpawnAll();
		this.stage.StartMusicEventInstance();
	}

	public override void OnUpdate()
	{
		var manager = this.stage.musicianManager;
		if (!manager.AreAllMusiciansInOnStage()) {
			return;
		}
		if (manager.CountMusiciansOut() > 0) {
			manager.NextMusician().transform.position = this.stage.Data.musicianWaitingPosition;
		}
		else {
			this.stage.States.ChangeStateTo<StageConcertState>();
		}
	}
}
