/*
 * One adjacency or row rule for a single instrument, evaluated against the stage position that
 * instrument's musician holds. Love passes when a neighbour, or the position's row, matches the
 * target; Hate passes when none does. RuleSet applies only rules whose instrument matches the
 * musician.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "IndieSpainJam/Rule")]
public class Rule : ScriptableObject
{
   
    public enum Behaviour
    {
        Love,
        Hate
    }

    /// <summary>
    /// Checked and Note have no branch in Check, so rules with them always pass.
    /// </summary>
    public enum Target
    {
        Instrument,
        Family,
        Order,
        Checked,
        Note
    }
   
    /// <summary>
    /// The musician this rule applies to; RuleSet filters on it, while the target fields describe
    /// what that musician reacts to.
    /// </summary>
    [SerializeField] internal Musician.Instrument instrument;
    
    [SerializeField] internal Behaviour behaviour;

    [SerializeField] internal Target target;

    [SerializeField] internal Musician.Instrument targetInstrument;
    [SerializeField] internal Musician.Family targetFamily;
    [SerializeField] internal Musician.Order targetOrder;

    /// <summary>
    /// Texts for display; Check does not read them.
    /// </summary>
    [SerializeField]
    internal string[] text;
    
    static StagePosition[] EMPTY_CLOSE_POSITIONS = new StagePosition[0];
    
    /// <summary>
    /// A null position fails every rule, so a musician off stage never satisfies one.
    /// </summary>
    public bool Check(StagePosition musicianPosition)
    {
        
        var closeStagePositions = EMPTY_CLOSE_POSITIONS;
        if (musicianPosition)
        {
            closeStagePositions = musicianPosition.closeStagePositions;
        }
        else
        {
            return false;
        }
        
        if (target == Target.Instrument)
        {
            // Example: a rule targeting Violin passes once any neighbouring slot holds a
            // violinist; empty slots are skipped.
            if (behaviour == Behaviour.Love)
            {
                foreach (var closeStagePosition in closeStagePositions)
                {
                    var closeMusician = closeStagePosition.CurrentMusician;

                    if (closeMusician != null && targetInstrument == closeMusician.Data.instrument)
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                // Hate passes only if no neighbour has the target instrument, so a slot with no
                // occupied neighbours passes.
                foreach (var closeStagePosition in closeStagePositions)
                {
                    var closeMusician = closeStagePosition.CurrentMusician;

                    if (closeMusician != null && targetInstrument == closeMusician.Data.instrument)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        else if (target == Target.Family)
        {
            if (behaviour == Behaviour.Love)
            {
                foreach (var closeStagePosition in closeStagePositions)
                {
                    var closeMusician = closeStagePosition.CurrentMusician;

                    if (closeMusician != null && targetFamily == closeMusician.GetFamily())
                    {
                        return true;
                    }
                }

                return false;
            }
            else
            {
                foreach (var closeStagePosition in closeStagePositions)
                {
                    var closeMusician = closeStagePosition.CurrentMusician;

                    if (closeMusician != null && targetFamily == closeMusician.GetFamily())
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        else if (target == Target.Order)
        {
            // Order rules ignore neighbours and compare only the row of the musician's own slot.
            if (behaviour == Behaviour.Love)
            {
                if (targetOrder == musicianPosition.musicianOrder)
                {
                    return true;
                }

                return false;
            }
            else
            {
                if (targetOrder != musicianPosition.musicianOrder)
                {
                    return true;
                }

                return false;
            }
        }

        // Reached only for targets with no branch above.
        return true;
        
    }

}
