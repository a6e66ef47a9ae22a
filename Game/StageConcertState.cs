using UnityEngine;
using YOLO;

/// <summary>
/// The band plays: won when every musician plays, lost otherwise. Once the result has been shown, the stage
/// is cleared and the next concert's days begin, or, after the last concert, the game goes back Home.
/// </summary>
public class StageConcertState : StageBaseState
{
	private Timer timer = new Timer();

	public override void Enter()
	{
		var manager = this.stage.musicianManager;
		manager.BlockAll();
		if (manager.CountMusiciansPlaying() == manager.Count) {
			this.stage.concertsOk++;
			this.stage.ChangeMusicState(Stage.MUSIC_STATE_WINNING);
			this.stage.ShowPeopleWinning();
			manager.ChangeAllStates(typeof(MusicianWinningState));
		}
		else {
			this.stage.concertsFail++;
			this.stage.ChangeMusicState(Stage.MUSIC_STATE_LOSING);
			this.stage.ShowPeopleLosing();
			manager.ChangeAllStates(typeof(MusicianLosingState));
		}
		this.timer.Set(this.stage.Data.resultDuration);
	}

	public override void OnUpdate()
	{
		if (!this.timer.IsUp()) {
			return;
		}
		this.stage.Clear();
		if (this.stage.IsLastConcert()) {
			// A timer that is never set is never up, so the scene is asked for once while the transition runs.
			this.timer = new Timer();
			ServiceLocator.Instance.Get<SceneTransition>().LoadScene("Home");
		}
		else {
			this.stage.PrepareNextConcert();
			this.stage.States.ChangeStateTo<StageDaysState>();
		}
	}
}
