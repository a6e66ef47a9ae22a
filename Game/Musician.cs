/*
 * Implements a draggable stage musician that the player moves between stage positions. Awake
 * builds the component cache and registers six sprite states. Start, or the manager's spawn,
 * enters the state machine. Picking the musician up frees its slot and mutes it. Dropping it
 * either places it on the slot under its sensor or returns it where it started. Both ends of a
 * drag ask the manager to re-check every rule. Mute and Unmute fade the stage's per-instrument
 * parameter with one coroutine at a time, starting from its current value.
 */
using System.Collections;
using FMODUnity;
using UnityEngine;
using YOLO;
using ServiceLocator = YOLO.ServiceLocator;

public class Musician : MonoBehaviour, IEntity
{
    public enum Instrument
    {
        Undefined,
        Banjo,
        Clarinet,
        DoubleBass,
        Drums,
        Marimba,
        Piano,
        Triangle,
        Trombone,
        Tuba,
        Violin
    }

    /// <summary>
    /// GetInstrumentFamily maps each instrument to one of these families; Undefined covers an
    /// Undefined instrument.
    /// </summary>
    public enum Family
    {
        Undefined,
        Percussion,
        String,
        Wind
    }

    /// <summary>
    /// SetOrder turns each value into a sorting order and a z depth; Undefined changes nothing.
    /// </summary>
    public enum Order
    {
        Undefined,
        Front,
        Row1,
        Row2,
        Row3
    }

    /// <summary>
    /// Set only through SetManager; while null, Start treats the musician as not yet registered.
    /// </summary>
    private MusicianManager manager;

    [SerializeField]
    private MusicianData data;

    [SerializeField, DisableInPlayMode]
    public bool debugStateMachine;

    private ComponentCache componentCache;

    private MusicianStagePositionSensor stagePositionSensor;

    private SpriteRenderer spriteRenderer;

    [SerializeField]
    private bool isDraggable = true;

    /// <summary>
    /// The running fade, kept so Mute and Unmute can stop it before starting the opposite fade;
    /// otherwise two coroutines would fight over the parameter.
    /// </summary>
    private Coroutine currentFade;
    private StateMachine<MusicianBaseState> stateMachine = new StateMachine<MusicianBaseState>();

    #region GETTERS
    
    public MusicianManager Manager => manager;

    public MusicianData Data => data;
    
    public IComponentCacheHandler Components => componentCache;
    
    public IStateMachineHandler<MusicianBaseState> States => stateMachine;
    #endregion

    //Drag
    private bool dragActive;
    /// <summary>
    /// Pointer minus position at pickup, so the grab point stays under the cursor instead of the
    /// sprite jumping to centre on it.
    /// </summary>
    private Vector3 dragOffset;
    /// <summary>
    /// Fallback destination when a drop fails and the musician had no slot at pickup.
    /// </summary>
    private Vector2 dragStartPosition;
    /// <summary>
    /// Slot held at pickup; null if picked from off stage. It is also handed to TryPutMusician.
    /// </summary>
    private StagePosition dragStartStagePosition;

    #region Init Methods

    private void Awake()
    {
        componentCache = new ComponentCache(gameObject);
        componentCache.AddCacheableComponents();
        // Must run before the states are built below, because every state constructor fetches the
        // SpriteRenderer from this cache.
        componentCache.Add(spriteRenderer = GetComponentInChildren<SpriteRenderer>());
        
        // StopDragging reads this sensor to find the slot under the musician at drop time.
        stagePositionSensor = componentCache.Get<MusicianStagePositionSensor>();
        
        stateMachine.AddState(new MusicianIdleState(this));
        stateMachine.AddState(new MusicianDraggedState(this));
        stateMachine.AddState(new MusicianPlayingState(this));
        stateMachine.AddState(new MusicianAngryState(this));
        stateMachine.AddState(new MusicianWinningState(this));
        stateMachine.AddState(new MusicianLosingState(this));
        
        // Read only here, so toggling debugStateMachine after Awake has no effect.
        stateMachine.SetDebug(debugStateMachine);
    }

    private void Start()
    {
        // Musicians the manager has already handled skip this and are entered by AfterSpawn
        // instead.
        if (manager == null)
        {
            ServiceLocator.Instance.Get<MusicianManager>().Manage(this);
            stateMachine.Enter();
        }
    }

    #endregion
    
    private void Update()
    {
        
        stateMachine.OnUpdate();
    }

    public void SetManager(MusicianManager manager)
    {
        this.manager = manager;
    }

    #region Spawn/UnSpawn Methods

    /// <summary>
    /// Called by SpawnAll after the object is reactivated; resets to a fresh, off-stage, draggable
    /// musician at the front layer.
    /// </summary>
    public void AfterSpawn()
    {
        componentCache.AfterSpawn();
        
        stateMachine.Enter();

        Data.currentStagePosition = null;
        
        SetOrder(Order.Front);

        Unblock();
    }

    /// <summary>
    /// Clears the slot reference before exiting states so nothing still treats the musician as on
    /// stage.
    /// </summary>
    public void BeforeUnspawn()
    {
        Data.currentStagePosition = null;
        stateMachine.Exit();

        componentCache.BeforeUnspawn();
    }

    #endregion

    public Family GetFamily()
    {
        return GetInstrumentFamily(Data.instrument);
    }
    
    public void ShowInfo()
    {
        manager.ShowInfo(this);
    }

    public void OnMouseOver()
    {
        // Right-click opens the info panel; it is ignored while blocked, and ShowInfo itself
        // blocks every musician.
        if (Input.GetMouseButtonDown(1) && isDraggable)
        {
            ShowInfo();
        }
    }

    public void OnMouseDown()
    {
        if (isDraggable)
        {
            dragActive = true;
            dragStartPosition = transform.position;
            
            dragStartStagePosition = data.currentStagePosition;
            if(dragStartStagePosition!=null)
            {
                // The slot is freed before CheckAllRules below, so neighbours' rules no longer
                // count this musician.
                dragStartStagePosition.RemoveMusician();
                Mute();
            }
              
            dragOffset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;

            SetOrder(Order.Front);
            // Entering the dragged state swaps in the dragged sprite; the playing or angry state's
            // Exit stops any bob tween.
            stateMachine.ChangeStateTo<MusicianDraggedState>();

            manager.CheckAllRules();
        }
    }

    public void OnMouseUp()
    {
        if (isDraggable && dragActive)
        {
            StopDragging(true);
        }
    }

    /// <summary>
    /// isMoved stays true when the musician is not over a slot or TryPutMusician returns false, and
    /// true means the drop failed and the musician goes back.
    /// </summary>
    private void StopDragging(bool checkAllRules)
    {
        if (isDraggable && dragActive)
        {
            dragActive = false;

            var isMoved = true;
            if (stagePositionSensor.IsOnStagePosition)
            {
                isMoved = !stagePositionSensor.CurrentStagePosition.TryPutMusician(this, dragStartStagePosition);
            }

            if (isMoved)
            {
                // Return to the last position if the new posiition is invalid
                if(dragStartStagePosition!=null)
                {
                    // A failed drop restores the musician to the slot it left.
                    dragStartStagePosition.PutMusician(this);
                }
                else
                {
                    // With no slot at pickup, the musician snaps back to its start point and goes
                    // idle.
                    transform.position = dragStartPosition;
                    stateMachine.ChangeStateTo<MusicianIdleState>();
                }
            }

            // Block passes false here, so ending a drag for an info panel runs no rule pass.
            if (checkAllRules)
            {
                manager.CheckAllRules();
            }
        }
    }
    
    public void OnMouseDrag()
    {
        if (isDraggable && dragActive)
        {
            // Example: pointer at (4, 1), position (3, 1), offset (0.5, -0.2) gives a translation
            // of (0.5, 0.2), which moves the musician to (3.5, 1.2).
            var translation = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position - dragOffset;
            transform.Translate(translation);
        }
    }
    
    /// <summary>
    /// Rows nearer the front get a higher sortingOrder and a more negative z, for example Front is
    /// 50 at z -5 and Row3 is 20 at z -2, so front rows draw over back rows.
    /// </summary>
    internal void SetOrder(Order musicianOrder)
    {
        switch (musicianOrder)
        {
            case Order.Front:
                spriteRenderer.sortingOrder = 50;
                transform.position = new Vector3(transform.position.x, transform.position.y, -5f);
                break;
            case Order.Row1:
                spriteRenderer.sortingOrder = 40;
                transform.position = new Vector3(transform.position.x, transform.position.y, -4f);
                break;
            case Order.Row2:
                spriteRenderer.sortingOrder = 30;
                transform.position = new Vector3(transform.position.x, transform.position.y, -3f);
                break;
            case Order.Row3:
                spriteRenderer.sortingOrder = 20;
                transform.position = new Vector3(transform.position.x, transform.position.y, -2f);
                break;
        }
    }
    
    public bool IsOnStage()
    {
        return data.currentStagePosition != null;
    }
    
    public bool IsPlaying()
    {
        return stateMachine.CurrentStateEquals<MusicianPlayingState>();
    }

    /// <summary>
    /// A drag in progress is finished first, landing on a slot or going back, so a blocked musician
    /// is never left floating.
    /// </summary>
    public void Block()
    {
        if (dragActive)
        {
            StopDragging(false);
        }

        dragActive = false;
        isDraggable = false;
    }

    public void Unblock()
    {
        dragActive = false;
        isDraggable = true;
    }

    /// <summary>
    /// Fades from the parameter's current value, so an interrupted fade-in continues down from
    /// where it stopped.
    /// </summary>
    public void Mute()
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }

        var from = manager.stage.GetMusicianFMODParameter(Data.instrument);
        currentFade = StartCoroutine(FadeOutParameter(from, Data.fadeDuration));
    }

    public void Unmute()
    {
        if (currentFade != null)
        {
            StopCoroutine(currentFade);
        }

        var from = manager.stage.GetMusicianFMODParameter(Data.instrument);
        currentFade = StartCoroutine(FadeInParameter(from, Data.fadeDuration));
    }

    /// <summary>
    /// Example: starting at 0.4 with duration 0.5, after 0.25 s t/duration is 0.5 and the value is
    /// 0.7; the loop ends once the value reaches 1, so it is skipped if it already is 1.
    /// </summary>
    public IEnumerator FadeInParameter(float from, float duration)
    {
        float value = from;
        float t = 0;

        while (value < 1)
        {
            t += Time.deltaTime;

            value = Mathf.Lerp(from, 1, t / duration);
            value = Mathf.Clamp01(value);

            manager.stage.SetMusicianFMODParameter(Data.instrument, value);
            yield return null;
        }
    }

    /// <summary>
    /// Mirror of FadeInParameter toward 0; it does nothing when the value already starts at 0.
    /// </summary>
    public IEnumerator FadeOutParameter(float from, float duration)
    {
        float value = from;
        float t = 0;

        while (value > 0)
        {
            t += Time.deltaTime;

            value = Mathf.Lerp(from, 0, t / duration);
            value = Mathf.Clamp01(value);

            manager.stage.SetMusicianFMODParameter(Data.instrument, value);
            yield return null;
        }
    }

    /// <summary>
    /// Piano counts as String here; anything unmapped, including Undefined, returns
    /// Family.Undefined.
    /// </summary>
    public static Family GetInstrumentFamily(Instrument instrument)
    {
        switch (instrument)
        {
            case Instrument.Banjo:
                return Family.String;
            case Instrument.Clarinet:
                return Family.Wind;
            case Instrument.DoubleBass:
                return Family.String;
            case Instrument.Drums:
                return Family.Percussion;
            case Instrument.Marimba:
                return Family.Percussion;
            case Instrument.Piano:
                return Family.String;
            case Instrument.Triangle:
                return Family.Percussion;
            case Instrument.Trombone:
                return Family.Wind;
            case Instrument.Tuba:
                return Family.Wind;
            case Instrument.Violin:
                return Family.String;
            default:
                return Family.Undefined;
        }
    }
}
