/*
 * A slot on the stage that holds at most one musician, snaps it into place with an offset and
 * applies the slot's draw order. It brightens its sprite while occupied or while a PositionSensor
 * collider overlaps it.
 */
using UnityEngine;
using YOLO;

public class StagePosition : MonoBehaviour
{
	[Header("Settings")]
	[SerializeField]
	internal Musician.Order musicianOrder;
	[SerializeField]
	internal StagePosition[] closeStagePositions;
	[Header("Runtime")]
	[SerializeField, DisableInPlayMode]
	private Musician currentMusician;
	[SerializeField]
	private Vector2 snapOffset = new Vector2(0f, 1f);
	
	public Musician CurrentMusician => currentMusician;
	
	private SpriteRenderer spriteRenderer;
	private bool trigger;
	
	private static Color ON = new Color(1, 1, 1, 0.75f);
	private static Color OFF = new Color(1, 1, 1, 0.25f);
	
	private void Awake()
	{
		this.spriteRenderer = this.GetComponent<SpriteRenderer>();
		
		//We want to hide the sprite before entering the stage at the play state
		this.spriteRenderer.color = OFF;
	}

	private void Update()
	{
		this.spriteRenderer.color = this.currentMusician != null || this.trigger ? ON : OFF;
	}

	/// <summary>
	/// If the slot is taken and the drag began on another slot, the two musicians swap; with no
	/// start slot the drop fails and logs an error.
	/// </summary>
	internal bool TryPutMusician(Musician musician, StagePosition dragStartStagePosition)
	{
		//Place only when not occupied by others
		if (this.currentMusician == null) {
			this.PutMusician(musician);
			return true;
		}
		
		if (dragStartStagePosition != null) {
			dragStartStagePosition.PutMusician(this.currentMusician);
			this.PutMusician(musician);
			return true;
		}
		else {
			Debug.LogError("Unable to put " + musician.name + " on " + this.name + ".");
			return false;
		}
	}

	public void PutMusician(Musician musician)
	{
		this.currentMusician = musician;
		// This also sets the musician's back-reference, which RemoveMusician clears, so both sides
		// stay in step.
		this.currentMusician.Data.currentStagePosition = this;
		// The slot's z is kept, so only x and y are offset, by (0, 1) by default.
		this.currentMusician.transform.position = new Vector3(
			this.transform.position.x + this.snapOffset.x,
			this.transform.position.y + this.snapOffset.y,
			this.transform.position.z);
		this.currentMusician.SetOrder(this.musicianOrder);
	}
	
	internal void RemoveMusician()
	{
		if (this.currentMusician != null) {
			this.currentMusician.Data.currentStagePosition = null;
			this.currentMusician = null;
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("PositionSensor")) {
			this.trigger = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("PositionSensor")) {
			this.trigger = false;
		}
	}
}
