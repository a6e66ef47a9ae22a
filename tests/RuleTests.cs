/*
 * Checks Rule.Check and RuleSet.Check against a fixed arrangement on the Stage scene. The
 * constructor takes the first three managed musicians and puts them straight onto spots 0, 3 and
 * 2, bypassing dragging and the win check. Wants builds each rule in code, and the tests check
 * single rules against a spot and rule sets against a musician.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Musician;

/// <summary>Rule.Check and RuleSet.Check on the example's stage, its musicians put on spots directly.</summary>
public class RuleTests : PlayTest
{
    private readonly StagePosition[] spots;
    private readonly Musician vera, pia, duke;

    public RuleTests()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Stage");
        Host.Wait(0.5f);
        spots = Player.Find<StagePosition>().ToArray();
        var band = Player.Find<MusicianManager>().Single().allMusicians;
        (vera, pia, duke) = (band[0], band[1], band[2]);
        // Vera (violin) on the front row's left spot, beside Pia (piano) behind; Duke (drums) alone on the right.
        spots[0].PutMusician(vera);
        spots[3].PutMusician(pia);
        spots[2].PutMusician(duke);
    }

    /// <summary>
    /// A null value leaves the target field at its default; otherwise Set writes the field named
    /// "target" plus the target's name, so Target.Family with Family.String sets targetFamily.
    /// </summary>
    private static Rule Wants(Instrument instrument, Rule.Behaviour behaviour, Rule.Target target, object value = null)
    {
        var rule = ScriptableObject.CreateInstance<Rule>();
        rule.instrument = instrument;
        rule.behaviour = behaviour;
        rule.target = target;
        return value == null ? rule : rule.Set("target" + target, value);
    }

    /// <summary>
    /// In each row match is true of Vera's spot and other is not, so Love passes only with match
    /// and Hate passes only with other.
    /// </summary>
    [Theory]
    [InlineData(Rule.Target.Instrument, Instrument.Piano, Instrument.Drums)]
    [InlineData(Rule.Target.Family, Family.String, Family.Wind)]
    [InlineData(Rule.Target.Order, Order.Row1, Order.Row2)]
    public void LoveNeedsAMatchAndHateNeedsNone(Rule.Target target, object match, object other)
    {
        Assert.True(Wants(Instrument.Violin, Rule.Behaviour.Love, target, match).Check(spots[0]));
        Assert.False(Wants(Instrument.Violin, Rule.Behaviour.Love, target, other).Check(spots[0]));
        Assert.False(Wants(Instrument.Violin, Rule.Behaviour.Hate, target, match).Check(spots[0]));
        Assert.True(Wants(Instrument.Violin, Rule.Behaviour.Hate, target, other).Check(spots[0]));
    }

    [Fact]
    public void EmptyNeighboursNoPositionAndUncheckedTargets()
    {
        // Duke has no occupied neighbour: a Love for Family.Undefined still fails while a Hate for
        // Instrument.Undefined passes, a null spot fails, and the Checked and Note targets pass
        // here.
        Assert.False(Wants(Instrument.Drums, Rule.Behaviour.Love, Rule.Target.Family, Family.Undefined).Check(spots[2]));
        Assert.True(Wants(Instrument.Drums, Rule.Behaviour.Hate, Rule.Target.Instrument, Instrument.Undefined).Check(spots[2]));
        Assert.False(Wants(Instrument.Drums, Rule.Behaviour.Hate, Rule.Target.Instrument, Instrument.Piano).Check(null));
        Assert.True(Wants(Instrument.Drums, Rule.Behaviour.Hate, Rule.Target.Checked).Check(spots[2]));
        Assert.True(Wants(Instrument.Drums, Rule.Behaviour.Love, Rule.Target.Note).Check(spots[2]));
    }

    [Fact]
    public void ARuleSetPassesWhenEveryRuleOfTheInstrumentPasses()
    {
        var ruleSet = ScriptableObject.CreateInstance<RuleSet>();
        var besidePiano = Wants(Instrument.Violin, Rule.Behaviour.Love, Rule.Target.Instrument, Instrument.Piano);
        var frontRow = Wants(Instrument.Violin, Rule.Behaviour.Love, Rule.Target.Order, Order.Row1);
        var backRow = Wants(Instrument.Violin, Rule.Behaviour.Love, Rule.Target.Order, Order.Row2);
        var drumsAlone = Wants(Instrument.Drums, Rule.Behaviour.Hate, Rule.Target.Family, Family.String);
        // Rules are chosen by instrument: Vera gets besidePiano and frontRow, Duke gets
        // drumsAlone, and Pia gets none, so she passes with an empty list.
        ruleSet.rules = new[] { besidePiano, drumsAlone, frontRow };

        Assert.True(ruleSet.Check(vera));
        Assert.True(ruleSet.Check(duke));
        Assert.True(ruleSet.Check(pia));
        // GetRules returns the musician's rules in the array's order.
        Assert.Equal(new[] { besidePiano, frontRow }, ruleSet.GetRules(vera));
        Assert.Empty(ruleSet.GetRules(pia));

        // Vera stands in Row1, so backRow fails, and one failing rule fails the whole set.
        ruleSet.rules = new[] { besidePiano, backRow };
        Assert.False(ruleSet.Check(vera));
    }
}
