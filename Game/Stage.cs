/*
 * Runs a concert stage: states found on this object and its children drive the game through a
 * state machine, while this class holds what they share, namely the ordered rule sets, audience
 * groups, stage positions and a single FMOD music instance. Awake gathers these, Start enters the
 * machine and Update ticks it until Escape is pressed.
 */
using System;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using YOLO;

public class Stage : MonoBehaviour
{
	[Header("Main")]
	[SerializeField, MandatoryReference]
	internal MusicianManager musicianManager;
	[SerializeField, MandatoryReference]
	internal RuleSet[] ruleSet;
	[SerializeField, MandatoryReference]
	internal People[] people;
	[SerializeField]
	internal Text dayNumber;
	[SerializeField, DisableInPlayMode]
	internal int concertsOk;
	[SerializeField, DisableInPlayMode]
	internal int concertsFail;
	
	[Header("FMOD events")]
	[SerializeField, EventRef]
	private string musicEvent;
	
	[Header("YOLO stuff")]
	[SerializeField]
	private StageData data;
	[SerializeField, DisableInPlayMode]
	public bool debugStateMachine;
	
	private ComponentCache componentCache;
	private StagePosition[] stagePositions;
	private StateMachine<StageBaseState> stateMachine = new StateMachine<StageBaseState>(false);
	private EventInstance musicEventInstance;
	
	private int ruleSetIndex;
	private int day = 1;
	
	/// <summary>
	/// One-based concert number derived from the zero-based index into ruleSet.
	/// </summary>
	public int NumConcert => ruleSetIndex + 1;
	public int Day => day;
	
	public StageData Data => data;
	public IComponentCacheHandler Components => componentCache;
	public IStateMachineHandler<StageBaseState> States => stateMachine;
	
	private void Awake()
	{
		//Find the music positions in the scene
		stagePositions = this.GetComponentsInChildren<StagePosition>();
		componentCache = new ComponentCache(this.gameObject);
		componentCache.AddCacheableComponents(false);
		stateMachine.AddMonoBehaviourStatesInChildren(this.gameObject);
		stateMachine.SetDebug(debugStateMachine);
	}

	private void Start()
	{
		stateMachine.Enter();
	}

	/// <summary>
	/// After Escape the music stops, the Home scene loads and the state machine is no longer
	/// ticked; the flag keeps the load from being requested twice.
	/// </summary>
	private bool escPressed = false;
	private void Update()
	{
		//We are going to quit and we don't want to run anything else
		if (!escPressed && Input.GetKeyDown(KeyCode.Escape)) {
			escPressed = true;
			StopMusicEventInstance();
			ServiceLocator.Instance.Get<SceneTransition>().LoadScene("Home");
		}
		if (!escPressed) {
			stateMachine.OnUpdate();
		}
	}
	
	private void OnDestroy()
	{
		stateMachine.Exit();
	}
	
	public void NextDay()
	{
		this.day++;
	}
	
	public void PrepareNextConcert()
	{
		ruleSetIndex++;
	}
	
	public int GetNextConcertDay()
	{
		// Concerts are spread over END_DAY with integer division plus a random delay of 0 to 5
		// days, since int Random.Range excludes its maximum; with 4 rule sets and ruleSetIndex 1
		// that is day 25 to 30, and the last concert is always day 100.
		return IsLastConcert() ? END_DAY 
			: ruleSetIndex * (END_DAY / ruleSet.Length) + UnityEngine.Random.Range(0, DAY_OFFSET);
	}
	
	public bool IsLastConcert()
	{
		// PrepareNextConcert does not stop at the end, so callers must check this before advancing
		// to keep GetCurrentRuleSet in range.
		return this.ruleSetIndex == this.ruleSet.Length - 1;
	}
	
	public RuleSet GetCurrentRuleSet()
	{
		return this.ruleSet[this.ruleSetIndex];
	}
	
	public void StartMusicEventInstance()
	{
		this.musicEventInstance = RuntimeManager.CreateInstance(this.musicEvent);
		this.musicianManager.MuteAll();
		this.ChangeMusicState(MUSIC_STATE_PLAYING);
		this.musicEventInstance.start();
		// Calling release after start lets FMOD free the instance once it stops, while the handle
		// stays usable for pausing, stopping and parameter changes until then.
		this.musicEventInstance.release();
	}
	
	public void SetPausedMusicEventInstance(bool paused) 
	{
		this.musicEventInstance.setPaused(paused);
	}

	public void StopMusicEventInstance()
	{
		this.musicEventInstance.stop(STOP_MODE.ALLOWFADEOUT);
	}
	
	public void MuteMusician(Musician.Instrument musicianType)
	{
		this.SetMusicianFMODParameter(musicianType, 0f);
	}

	public void UnmuteMusician(Musician.Instrument musicianType)
	{
		this.SetMusicianFMODParameter(musicianType, 1f);
	}
	
	//Playing, winning or loosing state
	public void ChangeMusicState(int state)
	{
		// The value should be one of the MUSIC_STATE constants: 0 playing, 1 winning, 2 losing.
		this.musicEventInstance.setParameterByName("state", state);
	}

	public float GetMusicianFMODParameter(Musician.Instrument musicianType)
	{
		this.musicEventInstance.getParameterByName(
			this.GetFMODParameterForInstrument(musicianType),
			out float value);
		return value;
	}

	public void SetMusicianFMODParameter(Musician.Instrument musicianType, float value)
	{
		this.musicEventInstance.setParameterByName(this.GetFMODParameterForInstrument(musicianType), value);
	}

	public string GetFMODParameterForInstrument(Musician.Instrument musicianType)
	{
		// These names are used by the get and set methods above; an unlisted instrument yields
		// null.
		return musicianType switch {
			Musician.Instrument.Banjo 		=> "banjo",
			Musician.Instrument.Clarinet	=> "clarinet",
			Musician.Instrument.DoubleBass	=> "doubleBass",
			Musician.Instrument.Drums 		=> "drums",
			Musician.Instrument.Marimba 	=> "marimba",
			Musician.Instrument.Piano 		=> "piano",
			Musician.Instrument.Triangle 	=> "triangle",
			Musician.Instrument.Trombone 	=> "trombone",
			Musician.Instrument.Tuba 		=> "tuba",
			Musician.Instrument.Violin 		=> "violin", 
			_ => null,
		};
	}

	public void ShowPeopleWinning()
	{
		// Both outcomes set the people parameter to 1; ClearStage resets it to 0.
		this.musicEventInstance.setParameterByName("people", 1);
		foreach (People people in this.people) {
			people.ShowWinning();
		}
	}
	
	public void ShowPeopleLosing()
	{
		this.musicEventInstance.setParameterByName("people", 1);
		foreach (People people in this.people) {
			people.ShowLosing();
		}
	}
	public void Clear()
	{
		this.StopMusicEventInstance();
		this.ClearStage();
		this.musicianManager.UnspawnAll();
	}

	private void ClearStage()
	{
		foreach (var item in this.stagePositions) {
			item.RemoveMusician();
		}
		
		//Reset FMOD parameters
		this.musicEventInstance.setParameterByName("people", 0);

		foreach (var people in this.people)
		{
			people.Hide();
		}

	}

	public static int MUSIC_STATE_PLAYING = 0;
	public static int MUSIC_STATE_WINNING = 1;
	public static int MUSIC_STATE_LOSING = 2;
	/// <summary>
	/// END_DAY is the day of the final concert, and DAY_OFFSET is the exclusive upper bound of the
	/// random delay added to earlier concert days.
	/// </summary>
	private const int END_DAY = 100;
	private const int DAY_OFFSET = 6;
}
