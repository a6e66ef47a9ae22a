/*
 * Drives the Stage scene with simulated drags, clicks, key presses and waits, then checks the
 * stage's counters, the music event's parameters and each musician's state. The constructor loads
 * the scene and looks up the one Stage and one MusicianManager that every test reads. Place always
 * drags from the waiting point, so the spot indices are filled in the order given, one musician
 * per index. Band finds a musician by nickname and Music reads the newest sound instance's
 * parameters, so asserts written right after an action see its effects at once.
 */
using System.Collections.Generic;
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Stage scene of the example, played with the mouse and keys.</summary>
public class ConcertTests : PlayTest
{
    // Where a musician stands on each spot of the example's stage, and where the next one waits.
    private static readonly Vector2[] spot = { new Vector2(-4, -1), new Vector2(0, -1), new Vector2(4, -1), new Vector2(-2, 2), new Vector2(2, 2) };
    private static readonly Vector2 waiting = new Vector2(0, -5);

    private readonly Stage stage;
    private readonly MusicianManager manager;

    /// <summary>
    /// Loads Stage and lets 0.5 s of play pass before the lookups; Single throws unless the scene
    /// holds exactly one Stage and one MusicianManager.
    /// </summary>
    public ConcertTests()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Stage");
        Host.Wait(0.5f);
        stage = Player.Find<Stage>().Single();
        manager = Player.Find<MusicianManager>().Single();
    }

    /// <summary>
    /// Single throws unless exactly one managed musician carries that nickname.
    /// </summary>
    private Musician Band(string nickname) => manager.allMusicians.Single(m => m.Data.nickname == nickname);
    /// <summary>
    /// Last takes the most recently created instance, so after a scene change this reads the newest
    /// event; it throws if no instance exists.
    /// </summary>
    private static Dictionary<string, float> Music => RuntimeManager.Instances.Last().parameters;

    private static void Place(params int[] spots)
    {
        // Each drag starts at the waiting point, so Place(0, 1, 3, 4) sends four musicians in turn
        // to spot[0], spot[1], spot[3] and spot[4].
        foreach (var i in spots) Host.Drag(waiting.x, waiting.y, spot[i].x, spot[i].y);
    }

    /// <summary>
    /// All is true for an empty musician list, so this holds trivially once the musicians are gone.
    /// </summary>
    private bool AllIn<T>() where T : MusicianBaseState => manager.allMusicians.All(m => m.States.CurrentStateEquals<T>());

    [Fact]
    public void ARightArrangementWinsAndTheNextConcertsDaysBegin()
    {
        Assert.Equal("First concert", stage.Data.title.text);
        Assert.Equal(Stage.MUSIC_STATE_PLAYING, Music["state"]);
        Place(0, 1, 3, 4);

        Assert.Equal(1, stage.concertsOk);
        Assert.Equal(Stage.MUSIC_STATE_WINNING, Music["state"]);
        Assert.Equal(1, Music["people"]);
        Assert.True(AllIn<MusicianWinningState>());
        Host.Wait(1);
        Assert.InRange(Player.Find<People>().Single().transform.position.y, -4.01f, -3.4f);

        // 1 s plus 1.1 s exceeds the 2 s the result lasts, so the stage has moved on to its days
        // and the musicians are gone.
        Host.Wait(1.1f);
        Assert.True(stage.States.CurrentStateEquals<StageDaysState>());
        Assert.Equal(2, stage.NumConcert);
        Assert.Empty(Player.Find<Musician>());
        var day = stage.Day;
        Host.Wait(0.5f);
        Assert.True(stage.Day > day);
        Assert.Equal(stage.Day.ToString(), stage.dayNumber.text);
    }

    [Fact]
    public void AWrongArrangementLosesTheConcert()
    {
        Place(0, 1, 2, 4);

        Assert.Equal(0, stage.concertsOk);
        Assert.Equal(1, stage.concertsFail);
        Assert.Equal(Stage.MUSIC_STATE_LOSING, Music["state"]);
        Assert.Equal(1, Music["people"]);
        Assert.True(AllIn<MusicianLosingState>());
        Assert.False(Band("Duke").IsPlaying());
    }

    [Fact]
    public void TheLastConcertGoesBackHome()
    {
        Place(0, 1, 3, 4);
        // The result lasts 2 s; each day 0.05 s, which the timer sees after 3 or 4 frames.
        Host.Wait(2.5f + 100 * 4 / 60f);
        // 2.5 + 100 × 4 / 60 ≈ 9.17 s, which is enough for all 100 days to count up to the last
        // concert.
        Assert.True(stage.States.CurrentStateEquals<StagePreparingState>());
        Assert.Equal("Last concert", stage.Data.title.text);
        Assert.Equal("100", stage.dayNumber.text);

        // A second result of either kind ends the run; 2.1 s later the Stage is gone and the home
        // menu has loaded.
        Place(0, 1, 2, 3);
        Assert.Equal(2, stage.concertsOk + stage.concertsFail);
        Host.Wait(2.1f);
        Assert.Empty(Player.Find<Stage>());
        Assert.Single(Player.Find<YOLO.Menu>());
    }

    [Fact]
    public void ARightClickShowsTheMusiciansInfoAndALeftClickHidesIt()
    {
        Place(0);
        // Button 1 is the right button; clicking on Vera at spot[0] opens her info panel.
        Host.Click(spot[0].x, spot[0].y, 1);

        var texts = Player.Find<Text>().ToDictionary(t => t.name);
        Assert.Equal("Vera", texts["Nickname"].text);
        Assert.Equal("Vera: I play beside the piano.", texts["Rules"].text);
        Assert.Equal("Vera photo", Player.Find<Image>().Single(i => i.name == "Photo").sprite.name);

        // The musicians are blocked: the press that closes the panel drags nobody.
        Place(1);
        // The first drag only closed the panel, so Pia is still waiting and only the second drag
        // places her.
        Assert.False(manager.musicianInfo.gameObject.activeSelf);
        Assert.False(Band("Pia").IsOnStage());
        Place(1);
        Assert.True(Band("Pia").IsOnStage());
    }

    [Fact]
    public void AMusicianIsPlacedSwappedOrSentBack()
    {
        var spots = Player.Find<StagePosition>();
        Place(0, 1);
        var (vera, pia) = (Band("Vera"), Band("Pia"));
        Assert.Equal(spots[0], vera.Data.currentStagePosition);
        Assert.Equal(vera, spots[0].CurrentMusician);
        // The placed musician stands at z = −4, in front of the stage, at her spot's x and y.
        Near(new Vector3(-4, -1, -4), vera.transform.position);

        // Dropping a placed musician on a taken spot swaps the two, updating both the spots and
        // the musicians' positions.
        Host.Drag(spot[0].x, spot[0].y, spot[1].x, spot[1].y);
        Assert.Equal(vera, spots[1].CurrentMusician);
        Assert.Equal(pia, spots[0].CurrentMusician);
        Assert.Equal(spots[0], pia.Data.currentStagePosition);

        // A drop at (6, 4) hits no spot, so Vera returns to spot[1]; a waiting musician dropped
        // there stays off stage, back at the waiting point and idle.
        Host.Drag(spot[1].x, spot[1].y, 6, 4);
        Assert.Equal(vera, spots[1].CurrentMusician);
        Near(new Vector3(0, -1, -4), vera.transform.position);

        var duke = Band("Duke");
        Host.Drag(waiting.x, waiting.y, 6, 4);
        Assert.False(duke.IsOnStage());
        Near(waiting, duke.transform.position);
        Assert.True(duke.States.CurrentStateEquals<MusicianIdleState>());
    }

    [Fact]
    public void PleasedMusiciansFadeTheirLayerInAndAngryOnesFadeItOut()
    {
        // Vera alone is angry; with Pia beside her she plays, and 0.6 s later both her layer and
        // Pia's are fully faded in.
        Place(0);
        Assert.True(Band("Vera").States.CurrentStateEquals<MusicianAngryState>());

        Place(1);
        Assert.True(Band("Vera").IsPlaying());
        Host.Wait(0.6f);
        Assert.Equal(1, Music["violin"]);
        Assert.Equal(1, Music["piano"]);

        // Moving Pia away angers Vera again, and after 0.6 s the violin layer has faded out to 0.
        Host.Drag(spot[1].x, spot[1].y, spot[2].x, spot[2].y);
        Assert.True(Band("Vera").States.CurrentStateEquals<MusicianAngryState>());
        Host.Wait(0.6f);
        Assert.Equal(0, Music["violin"]);
    }

    [Fact]
    public void EscapeGoesBackHome()
    {
        // Escape unloads the Stage, loads the home menu and releases every sound instance.
        Host.Key(KeyCode.Escape);
        Assert.Empty(Player.Find<Stage>());
        Assert.Single(Player.Find<YOLO.Menu>());
        Assert.Empty(RuntimeManager.Instances);
    }
}
