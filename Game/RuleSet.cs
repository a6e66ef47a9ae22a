/*
 * Holds a level's rules plus its title and subtitle text, and judges one musician against the
 * rules written for its instrument.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "IndieSpainJam/RuleSet")]
public class RuleSet : ScriptableObject
{
    [SerializeField]
    internal string[] title;

    [SerializeField]
    internal string[] subtitle;

    [SerializeField]
    internal Rule[] rules;

    /// <summary>
    /// Every rule for the musician's instrument must pass; an instrument with no rules passes, and
    /// rules for other instruments are ignored.
    /// </summary>
    public bool Check(Musician musician)
    {
        foreach (var rule in rules)
        {
            if (rule.instrument == musician.Data.instrument && !rule.Check(musician.Data.currentStagePosition))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns a new list each call, in the order the rules appear in the asset.
    /// </summary>
    public List<Rule> GetRules(Musician musician)
    {
        var result = new List<Rule>();
        foreach (var rule in rules)
        {
            if (rule.instrument == musician.Data.instrument)
            {
                result.Add(rule);
            }
        }

        return result;
    }
}
