/*
 * Drives the credits scene and AnimatedObjectManager's actor steps through the host's frame loop.
 * A helper builds the scene inside Load and keeps what it made in fields; each test then runs
 * Host.Run or Host.Frame for some game time and checks which text blocks are active, where actors
 * stand, what is selected and what PlayerState holds. Credits and Actors each fill their own
 * fields, so a test calls one of them first. Steps are linked by name: StartAfter names another
 * step's AnimationName or a block's AnimatedObjectStepOnActivation.
 */
using System;
using System.Linq;
using CharacterInfectingBehavior;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Step = AnimatedObjectManager.Step;
using Act = AnimatedObjectManager.StepAction;

public class CreditsTests : GameTest
{
    CreditsTextManager _credits;
    CreditsTextBlockManager[] _blocks;
    Transform _stats;
    Button _button;

    // The credits scene: three blocks (shown after 1 s, fading 2 s later; the clip hides the
    // block), the stats rows, a button and the event system.
    void Credits(Action<CreditsTextBlockManager[]> setup = null)
    {
        Load(() =>
        {
            // Needed for the button's Select. The stub Selectable goes through
            // EventSystem.current, so without this object nothing is selected and the pausing test
            // cannot read currentSelectedGameObject.
            new GameObject("EventSystem", typeof(EventSystem));
            var canvas = new GameObject("TextCanvas");
            _blocks = Enumerable.Range(0, 3).Select(i =>
            {
                var block = Make<CreditsTextBlockManager>("Block" + i, canvas.transform, typeof(Animator));
                block.SecondsToBecomeActive = 1;
                block.SecondsToFadeAway = 2;
                // Half a second after FadeAway is set, the animator raises Hide. A block shown at
                // 1 s therefore gets FadeAway at 3 s and is hidden at about 3.5 s.
                block.GetComponent<Animator>().AddTriggerEvent("FadeAway", "Hide", 0.5f);
                return block;
            }).ToArray();
            _stats = new GameObject("Stats").transform;
            // Each row has a Label as child 0 and a Text named Value as child 1; the stats test
            // reads child 1 of rows 1 to 8 only.
            for (var i = 0; i < 9; i++)
            {
                var row = new GameObject("Row" + i).transform;
                row.SetParent(_stats);
                new GameObject("Label").transform.SetParent(row);
                Make<Text>("Value", row);
            }
            _button = Make<Button>("Restart");
            _button.gameObject.SetActive(false);
            _credits = Make<CreditsTextManager>("Credits");
            _credits.TextCanvas = canvas;
            _credits.Stats = _stats.gameObject;
            _credits.AnimatedObjectManager = Make<AnimatedObjectManager>("Actors");
            // A click is what resumes the block iteration after a pausing block.
            _button.onClick.AddListener(_credits.ResumeCreditsTextBlockIteration);
            // Runs after every block, the stats and the manager exist, so a test can change block
            // fields or add steps in the same setup.
            setup?.Invoke(_blocks);
        }, "Credits");
    }

    /// <summary>
    /// Active flag of each block in index order; { true, false, false } means only block 0 is
    /// shown.
    /// </summary>
    bool[] Shown() => _blocks.Select(b => b.gameObject.activeSelf).ToArray();

    [Fact]
    public void Credits_ShowStatsAndBlocksInTurn()
    {
        var state = PlayerState.Read();
        state.Health = 7;
        state.Satiation = 4.5f;
        state.Coins = 12;
        state.CurrentDay = 3;
        state.Save();
        PlayerState.UpdateStatLivesLost();
        PlayerState.UpdateStatHeartsLost(2.5f);
        PlayerState.UpdateStatVirusInfections(3.5f);
        InfectedNpcManager.Instance.CountHealed("3_Town/Npc");

        AnimatedObject hero = null;
        Credits(blocks =>
        {
            blocks[1].AnimatedObjectStepOnActivation = "Bow";
            hero = Make<AnimatedObject>("Hero", null, typeof(SpriteRenderer));
            _credits.AnimatedObjectManager.Steps.Add(new Step { StartAfter = "Bow", Actor = hero, Action = Act.Walk, Distance = 1 });
        });

        // Loading Credits records it as the scene to open on application start; "" is only the
        // fallback when nothing is recorded.
        Assert.Equal("Credits", PlayerState.ReadSceneToLoadOnApplicationStart(""));
        // Rows 1 to 8 show the saved numbers as text: whole values without decimals, 4.5 as is,
        // and the halves 2.5 and 3.5 as 2 and 4.
        Assert.Equal(new[] { "1", "2", "4", "1", "3", "7", "4.5", "12" },
            Enumerable.Range(1, 8).Select(i => _stats.GetChild(i).GetChild(1).GetComponent<Text>().text));
        Assert.Equal(new[] { false, false, false }, Shown());
        Host.Run(1.1f);
        Assert.Equal(new[] { true, false, false }, Shown());
        // At 3.6 s block 0 has had FadeAway and is hidden. The hero has not moved, because block
        // 1, whose activation starts Bow, is not shown yet.
        Host.Run(2.5f);
        Assert.True(_blocks[0].GetComponent<Animator>().GetBool("FadeAway"));
        Assert.Equal(new[] { false, false, false }, Shown());
        Assert.Equal(0, hero.transform.position.x);
        // By 4.1 s block 1 is shown and the Walk chained on Bow has moved the hero right.
        Host.Run(0.5f);
        Assert.Equal(new[] { false, true, false }, Shown());
        Assert.True(hero.transform.position.x > 0);
    }

    [Theory]
    [InlineData(-1, 0)]
    [InlineData(1, 1)]
    public void NextBlock_JumpsOrWraps(int next, int expected)
    {
        // From the last block, -1 sends the iteration back to block 0 and 1 jumps to block 1; both
        // are checked after the same 4.1 s as block 1 in the stats test.
        Credits(blocks => blocks[2].NextCreditTextBlockBlock = next);
        _credits.CurrentCreditsTextBlockIndex = 2;

        Host.Run(4.1f);

        Assert.Equal(expected, _credits.CurrentCreditsTextBlockIndex);
        Assert.True(_blocks[expected].gameObject.activeSelf);
    }

    [Fact]
    public void PausingBlock_WaitsForItsButton()
    {
        Credits(blocks =>
        {
            blocks[0].ShouldPause = true;
            blocks[0].ButtonToActivate = _button;
            blocks[0].SecondsToActivateButton = 1;
        });

        // Even after 10 s block 0 stays shown and block 1 never comes, and the button has been
        // selected.
        Host.Run(10);
        Assert.Equal(new[] { true, false, false }, Shown());
        Assert.Same(_button.gameObject, EventSystem.current.currentSelectedGameObject);

        // The button is hidden at once, and block 1 appears within 3.1 s, after block 0 fades and
        // hides.
        _button.onClick.Invoke();
        Assert.False(_button.gameObject.activeSelf);
        Host.Run(3.1f);
        Assert.Equal(new[] { false, true, false }, Shown());
    }

    [Fact]
    public void RestartGame_ResetsStateAndLoadsIntro()
    {
        PlayerState.UpdateStatLivesLost();
        Credits();
        // The stub SceneManager only loads scenes registered with the host, so without this
        // RestartGame could not reach 1_Intro.
        Scenes.RegisterAll();

        _credits.RestartGame();
        // A scene load takes effect at the end of a frame, so one frame runs before the active
        // scene is checked.
        Host.Frame();

        Assert.Equal("1_Intro", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerState.Read().StatsLivesLost);
    }

    AnimatedObjectManager _manager;
    ExtraAnimatedObject[] _extras;
    AnimatedObject _hero;
    ExplosiveAnimatedObject _bomb;

    // A manager with its Extras' waiting point at x -10, a fast and a slow Extra standing at x 0
    // and 1 (they walk in from there), the hero at 5 and a bomb at 10.
    void Actors(GameObject explosion, Func<Step[]> steps)
    {
        Load(() =>
        {
            _manager = Make<AnimatedObjectManager>("Actors");
            _manager.ExtrasWaitingPoint = new GameObject("Waiting").transform;
            _manager.ExtrasWaitingPoint.position = new Vector3(-10, 0);
            // Extra0 walks at speed 100 from x 0 and Extra1 at speed 1 from x 1, so the slow one
            // takes far longer to come in from x -10.
            _extras = new[] { 100, 1 }.Select((speed, i) =>
            {
                var extra = Make<ExtraAnimatedObject>("Extra" + i, _manager.transform, typeof(SpriteRenderer), typeof(Animator));
                extra.transform.position = new Vector3(i, 0);
                extra.WalkSpeed = speed;
                return extra;
            }).ToArray();
            _hero = Make<AnimatedObject>("Hero", null, typeof(SpriteRenderer), typeof(Animator), typeof(Collider2D));
            _hero.transform.position = new Vector3(5, 0);
            _bomb = Make<ExplosiveAnimatedObject>("Bomb", null, typeof(SpriteRenderer), typeof(Collider2D));
            _bomb.transform.position = new Vector3(10, 0);
            _bomb.Explosion = explosion;
            // The steps come from a callback so they can name _hero, _bomb and the Extras, which
            // exist only once this Load callback has made them.
            _manager.Steps = steps().ToList();
        });
    }

    [Fact]
    public void Steps_StartWhenTheLastExtraReports()
    {
        Actors(null, () => new[]
        {
            new Step { Action = Act.EnterScene, AnimationName = "Entered" },
            new Step { StartAfter = "Entered", Actor = _hero, Action = Act.Walk, Distance = 2, AnimationName = "Walked" },
            new Step { StartAfter = "Walked", Action = Act.LeaveScene }
        });
        // Right after loading, both Extras stand near the waiting point, not at their placed
        // positions.
        Assert.All(_extras, e => Assert.InRange(e.transform.position.x, -11, -9));

        // At 6 s the fast Extra is back at x 0 but the slow one is still walking, so Entered has
        // not been reported and the hero is still at 5.
        Host.Run(6);
        Assert.Equal(0, _extras[0].transform.position.x);
        Assert.Equal(5, _hero.transform.position.x);

        // By 36 s the hero has walked 2 to x 7, and LeaveScene has sent both Extras back left of
        // 0.
        Host.Run(30);
        Assert.Equal(7, _hero.transform.position.x);
        Assert.All(_extras, e => Assert.True(e.transform.position.x < 0));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Explosive_HidesBothAndStartsTheNextStep(bool explosion)
    {
        var boom = explosion ? Host.Prefab(() => new GameObject("Boom", typeof(ParticleSystem))) : null;
        // The bomb rolls from x 10 toward the hero at x 5; the Extra's Jump is chained on Rolled.
        Actors(boom, () => new[]
        {
            new Step { Actor = _bomb, Action = Act.Walk, Distance = -4, AnimationName = "Rolled" },
            new Step { StartAfter = "Rolled", Actor = _extras[0], Action = Act.Jump, Distance = -2 }
        });
        Host.Run(1);

        Contact(_bomb, _hero);
        Host.Run(0.3f);

        // With a prefab, the bomb and hero are hidden, the particles stand where the bomb was, and
        // the Extra is jumping within 0.3 s of the contact. Without one, none of this happens.
        Assert.Equal(!explosion, _bomb.gameObject.activeSelf);
        Assert.Equal(explosion, UnityEngine.Object.FindObjectOfType<ParticleSystem>()?.transform.position == _bomb.transform.position);
        Assert.Equal(!explosion, _hero.gameObject.activeSelf);
        Assert.Equal(explosion, _extras[0].GetComponent<Animator>().GetBool("Jumping"));
        Assert.Equal(explosion, _extras[0].transform.position.y > 0);
    }
}
