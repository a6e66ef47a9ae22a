/*
 * Builds small scenes of YOLO components, setting their fields by name with Set, then drives them
 * with waits, frames and keys. Most tests check one contract across Play, Stop and the completion
 * callback: a Play while running is ignored, and the stop type decides whether Stop jumps to the
 * end and reports or just halts. Add and Child create objects under an optional parent, and Built
 * loads a scene and returns its single component of the requested type. Audio is checked through
 * the oneShots and isPlaying the sources record.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using YOLO;

/// <summary>YOLO's components, each in a small scene built as a user would build it.</summary>
public class YoloComponentTests : PlayTest
{
    /// <summary>
    /// One clip shared by every test, so recorded one-shots can be compared against it.
    /// </summary>
    private static readonly AudioClip clip = new AudioClip { name = "clip" };

    private static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    private static Transform Child(string name, Transform parent)
    {
        var child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    /// <summary>
    /// Single throws unless the built scene holds exactly one T.
    /// </summary>
    private static T Built<T>(Action build) where T : Component
    {
        Build(build);
        return Player.Find<T>().Single();
    }

    [Fact]
    public void LocalMoveFXMovesOncePlaysItsSoundAndStopsAsSet()
    {
        var fx = Built<LocalMoveFX>(() =>
        {
            var fx = Add<LocalMoveFX>("Mover");
            fx.gameObject.AddComponent<AudioSource>();
            // The linear ease over 0.5 s to (1, 2) makes the target pass (0.5, 1) at 0.25 s.
            fx.Set("target", Child("Target", fx.transform)).Set("endValue", new Vector3(1, 2)).Set("duration", 0.5f)
                .Set("audioClip", clip).Set("ease", "Linear");
        });
        var target = Player.Find<Transform>().Single(t => t.name == "Target");
        var audio = fx.GetComponent<AudioSource>();
        int done = 0;
        fx.Play(() => done++);
        Host.Wait(0.25f);
        Near(new Vector3(0.5f, 1), target.localPosition, 0.05f);
        // This Play comes while the move is running and is ignored: 0.55 s after the first Play
        // the target is at the end, done is 1 rather than 11, and only one sound was shot.
        fx.Play(() => done += 10);
        Host.Wait(0.3f);
        Near(new Vector3(1, 2), target.localPosition);
        Assert.Equal(1, done);
        Assert.Single(audio.oneShots);
        target.localPosition = Vector3.zero;
        fx.Play();
        Host.Wait(0.25f);
        Near(new Vector3(0.5f, 1), target.localPosition, 0.05f);

        // With the default stop type, Stop jumps to the end and still runs the callback, so done
        // reaches 2.
        fx.Stop();
        Assert.False(audio.isPlaying);
        target.localPosition = Vector3.zero;
        fx.Play(() => done++);
        Host.Wait(0.1f);
        fx.Stop();
        Near(new Vector3(1, 2), target.localPosition);
        Assert.Equal(2, done);

        // JustKill halts the move where it is and skips the callback, so the target stays between
        // 0 and 1 and done stays 2.
        fx.Set("type", TweenerStopBehavior.JustKill);
        target.localPosition = Vector3.zero;
        fx.Play(() => done++);
        Host.Wait(0.1f);
        fx.Stop();
        var stopped = target.localPosition;
        Host.Wait(0.5f);
        Assert.Equal(stopped, target.localPosition);
        Assert.True(stopped.x > 0 && stopped.x < 1);
        Assert.Equal(2, done);
    }

    [Theory]
    [InlineData(typeof(PunchPositionFX))]
    [InlineData(typeof(PunchRotationFX))]
    [InlineData(typeof(PunchScaleFX))]
    public void PunchFXMovesAwayAndSettlesBack(Type type)
    {
        Build(() =>
        {
            var go = new GameObject("Puncher");
            go.AddComponent<AudioSource>();
            // AddComponent is generic, so reflection builds AddComponent<type> to add the effect
            // under test.
            var fx = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
            fx.Set("target", Child("Target", go.transform)).Set("duration", 0.5f).Set("audioClip", clip);
        });
        // dynamic lets one body call Play and Stop on all three effect types; lambdas must be cast
        // to Action because a dynamic call cannot infer a delegate type.
        dynamic fx = Player.Find<Component>().Single(c => c.GetType() == type);
        var target = Player.Find<Transform>().Single(t => t.name == "Target");
        // Picks the transform value that each punch type changes.
        Func<Vector3> read = () => type == typeof(PunchPositionFX) ? target.localPosition
            : type == typeof(PunchRotationFX) ? target.localEulerAngles : target.localScale;
        var start = read();
        int done = 0;
        fx.Play((Action)(() => done++));
        Host.Wait(0.1f);
        Assert.True((read() - start).sqrMagnitude > 0.01f);
        // Ignored while running: 0.6 s after the first Play the value is back at start, with one
        // callback and one shot.
        fx.Play((Action)(() => done += 10));
        Host.Wait(0.5f);
        Near(start, read());
        Assert.Equal(1, done);
        Assert.Single(Player.Find<AudioSource>().Single().oneShots);
        fx.Play();
        Host.Wait(0.1f);
        Assert.True((read() - start).sqrMagnitude > 0.01f);

        fx.Stop();
        fx.Play((Action)(() => done++));
        Host.Wait(0.1f);
        fx.Stop();
        Near(start, read());
        Assert.Equal(2, done);
        ((Component)fx).Set("type", TweenerStopBehavior.JustKill);
        fx.Play((Action)(() => done++));
        Host.Wait(0.1f);
        fx.Stop();
        Assert.True((read() - start).sqrMagnitude > 0.01f);
        Assert.Equal(2, done);
    }

    [Fact]
    public void AudioShotFXPlaysItsClipAtAFixedOrRandomVolume()
    {
        Build(() =>
        {
            var fixedShot = Add<AudioShotFX>("Fixed").Set("audioClip", clip);
            fixedShot.gameObject.AddComponent<AudioSource>();
            var randomShot = Add<AudioShotFX>("Random").Set("audioClip", clip).Set("randomVolume", true)
                .Set("randomVolumeRange", new FloatRange { min = 0.2f, max = 0.4f });
            randomShot.gameObject.AddComponent<AudioSource>();
            // This shot has no clip and no AudioSource, yet its callback still runs, so done is 3.
            Add<AudioShotFX>("Silent");
        });
        var shots = Player.Find<AudioShotFX>();
        int done = 0;
        foreach (var shot in shots) shot.Play(() => done++);
        Assert.Equal(3, done);
        // Without randomVolume the clip plays at volume scale 1; with it, the scale falls within
        // 0.2 to 0.4.
        Assert.Equal((clip, 1f), shots[0].GetComponent<AudioSource>().oneShots.Single());
        Assert.InRange(shots[1].GetComponent<AudioSource>().oneShots.Single().volumeScale, 0.2f, 0.4f);
        shots[0].Stop();
        Assert.False(shots[0].GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ParticleShotFXLeavesItsParentAndReportsWhenItsParticlesAreDead()
    {
        var fx = Built<ParticleShotFX>(() =>
        {
            var parent = new GameObject("Gun");
            parent.transform.position = new Vector3(5, 0);
            // makeOrphan detaches the effect on Play while keeping its world position: 5 + 1 = 6.
            var fx = Add<ParticleShotFX>("Shot", parent.transform).Set("makeOrphan", true).Set("audioClip", clip)
                .Set("stopBehaviour", ParticleSystemStopBehavior.StopEmittingAndClear);
            fx.transform.localPosition = new Vector3(1, 0);
            fx.gameObject.AddComponent<ParticleSystem>().Set("loop", false).Set("duration", 0.5f);
            fx.gameObject.AddComponent<AudioSource>();
        });
        var gun = Player.Find<Transform>().Single(t => t.name == "Gun");
        int done = 0;
        fx.Play(() => done++);
        Assert.Null(fx.transform.parent);
        Near(new Vector3(6, 0), fx.transform.position);
        // The non-looping system lasts 0.5 s, so no callback at 0.4 s and one at 0.6 s.
        Host.Wait(0.4f);
        Assert.Equal(0, done);
        Host.Wait(0.2f);
        Assert.Equal(1, done);

        gun.position = new Vector3(-5, 0);
        // AfterSpawn puts the effect back under Gun at its local offset: −5 + 1 = −4.
        fx.AfterSpawn();
        Assert.Same(gun, fx.transform.parent);
        Near(new Vector3(-4, 0), fx.transform.position);

        fx.Play(() => done++);
        // Stopping with StopEmittingAndClear kills the particles at once, and no callback follows.
        fx.Stop();
        Host.Wait(0.7f);
        Assert.Equal(1, done);
        Assert.False(fx.GetComponent<ParticleSystem>().IsAlive());
        Assert.False(fx.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ParticleLoopFXLoopsItsClipUntilStopped()
    {
        var fx = Built<ParticleLoopFX>(() =>
        {
            var fx = Add<ParticleLoopFX>("Smoke").Set("audioClip", clip);
            fx.gameObject.AddComponent<ParticleSystem>();
            fx.gameObject.AddComponent<AudioSource>();
        });
        var (particles, audio) = (fx.GetComponent<ParticleSystem>(), fx.GetComponent<AudioSource>());
        fx.Play();
        Host.Wait(2);
        Assert.True(particles.IsAlive());
        Assert.True(audio.isPlaying && audio.loop);
        Assert.Same(clip, audio.clip);
        // BeforeUnspawn stops both the particles and the looping sound.
        fx.BeforeUnspawn();
        Assert.False(particles.IsAlive() || audio.isPlaying);
    }

    [Fact]
    public void TransformShakeShakesUpToItsMaximumAndSettles()
    {
        var shake = Built<TransformShake>(() => Add<TransformShake>("Camera").Set("shakeLevel", 0f));
        // Runs one frame and reports whether the local position changed.
        Func<bool> moves = () =>
        {
            var before = shake.transform.localPosition;
            Player.Frame();
            return !before.Equals(shake.transform.localPosition);
        };
        Assert.False(moves());
        // After 1.9 s the shake still moves, but within a squared offset of 2 × 0.05²; by 2.1 s it
        // has settled.
        shake.Increase(100);
        Assert.True(moves());
        Host.Wait(1.9f);
        Assert.True(moves());
        Assert.True(shake.transform.localPosition.sqrMagnitude <= 2 * 0.05f * 0.05f);
        Host.Wait(0.2f);
        Assert.False(moves());

        // One Increase undone by one Decrease leaves no shake.
        shake.Increase();
        shake.Decrease();
        Assert.False(moves());
        shake.Increase(5);
        Player.Frame();
        // Stop ends the shake and puts the transform back at zero.
        shake.Stop();
        Assert.Equal(Vector3.zero, shake.transform.localPosition);
        Assert.False(moves());
    }

    [Fact]
    public void ActivationsSwitchTheirObjects()
    {
        var parent = new GameObject("Parent");
        var single = Add<GameObjectActivation>("Door", parent.transform);
        var array = Add<GameObjectArrayActivation>("Lights").Set("elements", new[] { new GameObject("A"), new GameObject("B") });
        single.Deactivate();
        Assert.False(single.IsActivated);
        single.Activate();
        Assert.True(single.IsActivated);
        // With the parent inactive, IsActivated is false even though the Door itself was
        // activated.
        parent.SetActive(false);
        Assert.False(single.IsActivated);
        array.Deactivate();
        // Only A and B have one-letter names, and the asserts expect them to be absent from
        // Player.Find while deactivated.
        Assert.DoesNotContain(Player.Find<Transform>(), t => t.name.Length == 1);
        array.Activate();
        Assert.Equal(2, Player.Find<Transform>().Count(t => t.name.Length == 1));
    }

    [Fact]
    public void AnimationSupportPlaysAndDispatches()
    {
        var support = Built<AnimationSupport>(() =>
        {
            var go = new GameObject("Dancer");
            go.AddComponent<Animator>();
            go.AddComponent<AnimationSupport>();
        });
        var animator = support.GetComponent<Animator>();
        support.Play("Jump");
        Assert.Equal("Jump", animator.stateName);
        support.Play(42);
        Assert.Equal(42, animator.stateNameHash);

        var animationEvent = new AnimationEvent();
        // Dispatching with no subscriber must not throw.
        support.DispatchAnimationEvent(animationEvent);
        AnimationEvent received = null;
        support.WhenAnimationEventDispatched += e => received = e;
        support.DispatchAnimationEvent(animationEvent);
        Assert.Same(animationEvent, received);

        // The comparison is case-sensitive: "DONE" matches and "done" does not.
        Assert.True(AnimationSupport.IsStringParameterEqualToDone("DONE"));
        Assert.False(AnimationSupport.IsStringParameterEqualToDone("done"));
    }

    [Fact]
    public void RadarFindsTheNearestEligibleObjectInRange()
    {
        SphereCollider Body(string name, float x, int layer = 0)
        {
            var body = Add<SphereCollider>(name);
            body.transform.position = new Vector3(x, 0);
            body.gameObject.layer = layer;
            return body;
        }
        // The radar at x 0 has radius 5 and sees layer 0 only; Ghost at 1 sits on layer 4 and Far
        // at 20 is out of range.
        var radar = Body("Radar", 0).gameObject.AddComponent<Radar>().Set("defaultRadius", 5f).Set("layers", (LayerMask)1);
        Body("Rock", 2);
        var ship = Body("Ship", 3);
        ship.gameObject.AddComponent<AudioSource>();
        Body("Ghost", 1, 4);
        Body("Far", 20);

        Assert.Equal("Rock", radar.TryGetNearest().name);
        // Rock at 2 is nearest overall, while Ship at 3 is the nearest holding an AudioSource.
        Assert.Same(ship.GetComponent<AudioSource>(), radar.TryGetNearest<AudioSource>());
        // Within radius 1 only Ghost, on the wrong layer, and the radar itself lie in range, so
        // nothing is found.
        Assert.Null(radar.TryGetNearest(1));
        radar.Set("excludeSelf", false);
        // With excludeSelf off, the radar's own body at distance 0 wins; with the mask set to
        // layer 4, Ghost does.
        Assert.Equal("Radar", radar.TryGetNearest().name);
        radar.Set("layers", (LayerMask)(1 << 4));
        Assert.Equal("Ghost", radar.TryGetNearest().name);
    }

    [Fact]
    public void MenuMovesFocusWithTheKeysAndSubmitsItsOptions()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        Player.Frame();
        var options = Player.Find<Text>();
        // The focused option is the one drawn in white.
        Func<string> focused = () => options.Single(o => o.color.Equals(Color.white)).text;
        Assert.Equal("Play", focused());
        Host.Key(KeyCode.DownArrow);
        Host.Key(KeyCode.DownArrow);
        Assert.Equal("Quit", focused());
        Host.Key(KeyCode.UpArrow);
        Host.Key(KeyCode.UpArrow);
        Assert.Equal("Play", focused());
        Player.Find<Menu>().Single().Set("isCircular", true);
        // Once circular, Up from the first option wraps round to Quit, and Return on Quit sets
        // Player.Quit.
        Host.Key(KeyCode.UpArrow);
        Assert.Equal("Quit", focused());
        Host.Key(KeyCode.Return);
        Assert.True(Player.Quit);

        // Down wraps round to Play, and Return starts the fade to the Stage, which the frames
        // below run.
        Host.Key(KeyCode.DownArrow);
        Host.Key(KeyCode.Return);
        // Host.Wait stops once the game has quit.
        for (int i = 0; i < 66; i++) Player.Frame();
        Assert.Single(Player.Find<Stage>());
    }

    [Fact]
    public void ImageMenuSubmitsADebugLogAction()
    {
        var sprites = new[] { new Sprite(), new Sprite() };
        Build(() =>
        {
            var menu = new GameObject("Menu");
            // Space is set as this menu's submit key; the only option is focused, so it shows its
            // focusInSprite and submits the log action.
            menu.AddComponent<MenuKeyboardInput>().Set("submitOptionKey", KeyCode.Space);
            menu.AddComponent<Menu>();
            var option = Add<Image>("Option", menu.transform);
            option.gameObject.AddComponent<MenuDebugLogAction>().Set("logMessage", "hello");
            option.gameObject.AddComponent<MenuImageOption>().Set("focusInSprite", sprites[0]).Set("focusOutSprite", sprites[1]);
        });
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // Console output is captured to read the logged message and restored even if the key press
        // throws.
        try { Host.Key(KeyCode.Space); }
        finally { Console.SetOut(console); }
        Assert.Equal("hello", output.ToString().Trim());
        Assert.Same(sprites[0], Player.Find<Image>().Single().sprite);
    }

    [Fact]
    public void SceneTransitionFadesInAndLoadsOnlyOnceFadedOut()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Home");
        var fade = Player.Find<Image>().Single();
        // Home starts black and fades to clear over about 1 s, reaching half alpha at 0.5 s.
        Assert.Equal(Color.black, fade.color);
        Host.Wait(0.5f);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Host.Wait(0.6f);
        Assert.Equal(Color.clear, fade.color);

        ServiceLocator.Instance.Get<SceneTransition>().LoadScene("Stage");
        Host.Wait(0.5f);
        // The transition fades out first; the Stage is not loaded at 0.5 s and is present at 1.1
        // s.
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Assert.Empty(Player.Find<Stage>());
        Host.Wait(0.6f);
        Assert.Single(Player.Find<Stage>());

        ServiceLocator.Instance.Get<SceneTransition>().LoadScene("Home");
        Assert.Single(Player.Find<Menu>());
    }
}
