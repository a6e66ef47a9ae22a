/*
 * Owns the musician roster and queue: spawning fills a waiting queue that NextMusician draws from.
 * It also runs the stage's current rule set over every tracked musician, setting each to playing
 * and unmuted or angry and muted. Bulk helpers mute, block, or change the state of all tracked
 * musicians together, and showing info blocks every musician until HideInfo unblocks them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using YOLO;

public class MusicianManager : EntityManager<Musician>
{
	[SerializeField, MandatoryReference]
	internal Stage stage;
	
	[SerializeField]
	private Vector2 musicianOutPosition;
	
	[SerializeField]
	internal List<Musician> allMusicians;

	[SerializeField]
	internal List<Musician> musiciansOut;

	[SerializeField]
	internal MusicianInfo musicianInfo;

	/// <summary>
	/// Gives each musician its back-reference; Musician.Start uses that reference to skip
	/// self-registration.
	/// </summary>
	protected override void InjectDependencies(Musician musician)
	{
		musician.SetManager(this);
	}

	protected override void RemoveDependencies(Musician musician)
	{
		musician.SetManager(null);
	}
	
	/// <summary>
	/// Each musician is reset, parked at the out position and appended to the queue, so calling
	/// this twice without UnspawnAll would queue duplicates.
	/// </summary>
	public void SpawnAll()
	{
		foreach (var musician in allMusicians)
		{
			musician.gameObject.SetActive(true);
			musician.AfterSpawn();
			
			musician.transform.position = musicianOutPosition;
			
			musiciansOut.Add(musician);
		}
		
		// The queue keeps list order unless NumConcert exceeds 1.
		if(stage.NumConcert > 1)
		{
			musiciansOut.Shuffle();
		}
		
	}

	public void UnspawnAll()
	{
		foreach (var musician in trackedEntities)
		{
			musician.BeforeUnspawn();
			
			musician.gameObject.SetActive(false);
		}
		
		musiciansOut.Clear();
	}

	/// <summary>
	/// Takes from the front of the queue; an empty queue throws ArgumentOutOfRangeException.
	/// </summary>
	public Musician NextMusician()
	{
		var musician = musiciansOut[0];
		musiciansOut.RemoveAt(0);
		return musician;
	}
	
	public void MuteAll()
	{
		foreach (var musician in trackedEntities)
		{
			musician.Mute();
		}
	}

	public void UnmuteAll()
	{
		foreach (var musician in trackedEntities)
		{
			musician.Unmute();
		}
	}

	/// <summary>
	/// Musicians off stage are skipped and keep whatever state they have.
	/// </summary>
	public void CheckAllRules()
	{
		var currentRuleSet = stage.GetCurrentRuleSet();
		foreach (var musician in trackedEntities)
		{
			if (musician.IsOnStage())
			{
				if (currentRuleSet.Check(musician))
				{
					musician.Unmute();
					musician.States.ChangeStateTo<MusicianPlayingState>();
				}
				else
				{
					musician.Mute();
					musician.States.ChangeStateTo<MusicianAngryState>();
				}
			}
		}
	}

	public List<Rule> GetRules(Musician musician)
	{
		return stage.GetCurrentRuleSet().GetRules(musician);
	}

	public int CountMusiciansPlaying()
	{
		int count = 0;
		foreach (var musician in trackedEntities)
		{
			if (musician.IsPlaying())
			{
				count++;
			}
		}

		return count;
	}
	

	public int CountMusiciansOut()
	{
		return musiciansOut.Count;
	}

	/// <summary>
	/// Queued musicians count as fine; this is false only when one has left the queue but holds no
	/// slot, such as one being dragged.
	/// </summary>
	public bool AreAllMusiciansInOnStage()
	{
		foreach (var musician in trackedEntities)
		{
			if (!musiciansOut.Contains(musician) && !musician.IsOnStage())
			{
				return false;
			}
		}

		return true;
	}

	public void BlockAll()
	{
		foreach (var musician in trackedEntities)
		{
			musician.Block();
		}
	}
	
	public void UnblockAll()
	{
		foreach (var musician in trackedEntities)
		{
			musician.Unblock();
		}
	}

	/// <summary>
	/// Blocking first stops any drag, so a musician cannot move while its panel is open.
	/// </summary>
	public void ShowInfo(Musician musician)
	{
		BlockAll();
		musicianInfo.Show(musician);
	}

	public void HideInfo()
	{
		musicianInfo.Hide();
		UnblockAll();
	}

	public void ChangeAllStates(Type stateType)
	{
		foreach (var musician in trackedEntities)
		{
			musician.States.ChangeStateTo(stateType);
		}
	}
	
}
