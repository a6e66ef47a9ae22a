using YOLO;

/// <summary>
/// Advances the calendar one day per StageData interval until the next concert's day, then prepares it.
/// </summary>
public class StageDaysState : StageBaseState
{
	private Timer timer = new Timer();
	private int concertDay;

	public override void Enter()
	{
		this.concertDay = this.stage.GetNextConcertDay();
		this.ShowDay();
		this.timer.Set(this.stage.Data.dayDuration);
	}

	public override void OnUpdate()
	{
		if (this.stage.Day < this.concertDay && this.timer.IsUp()) {
			this.stage.NextDay();
			this.ShowDay();
			this.timer.Set(this.stage.Data.dayDuration);
		}
		// The first concert may fall on day 1 or earlier, and then no day passes.
		if (this.stage.Day >= this.concertDay) {
			this.stage.States.ChangeStateTo<StagePreparingState>();
		}
	}

	private void ShowDay()
	{
		this.stage.dayNumber.text = this.stage.Day.ToString();
	}
}
