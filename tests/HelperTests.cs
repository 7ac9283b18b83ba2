/*
 * Checks the scene helper components one at a time. Each test builds a small scene with Load, Make
 * and Host.Prefab, drives time with Host.Run or Host.Frame, and simulates collisions with Contact.
 * It then asserts positions, scales, enabled flags, counts, alpha values or camera rects. The bath
 * test loads the registered 2_House scene instead; the kickoff test uses Level(), which supplies
 * the object tagged Player.
 */
using System.Linq;
using Coffee.UISoftMask;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void Mover_LoopsAndWaitsForTheSynchronizer()
    {
        GameObject platform = null;
        Load(() =>
        {
            var mover = Make<GameObjectMover>("Mover");
            platform = new GameObject("Platform");
            mover.GameObjectToMove = platform;
            // B stays at the origin and A is moved to (2, 0), so the platform goes out to A and
            // back.
            mover.myWaypoints = new[] { new GameObject("A"), new GameObject("B") };
            mover.myWaypoints[0].transform.position = new Vector3(2, 0);
            mover.Synchronizer = Make<Synchronizer>("Synchronizer");
        });

        Host.Run(1);
        Assert.Equal(new Vector3(2, 0), platform.transform.position);
        // Back at B at 1.8 s, it waits 1 s, then up to 1 s more for the synchronizer.
        Host.Run(2.6f);
        Assert.Equal(new Vector3(), platform.transform.position);
        Host.Run(0.4f);
        // By 4.0 s it has left B again and is heading for A, so the loop goes on.
        Assert.InRange(platform.transform.position.x, 0.5f, 1.5f);
    }

    [Fact]
    public void Mover_WithoutLoopStopsAtTheEnd()
    {
        GameObjectMover mover = null;
        Load(() =>
        {
            mover = Make<GameObjectMover>("Mover");
            mover.GameObjectToMove = mover.gameObject;
            mover.WaitOnStart = true;
            mover.loop = false;
            mover.myWaypoints = new[] { new GameObject("A"), new GameObject("B") };
            mover.myWaypoints[0].transform.position = new Vector3(2, 0);
            mover.myWaypoints[1].transform.position = new Vector3(2, 2);
        });

        // With WaitOnStart the mover is still at the origin after 0.9 s.
        Host.Run(0.9f);
        Assert.Equal(new Vector3(), mover.transform.position);
        // Nine seconds later it has reached B at (2, 2) and, with loop off, paused itself.
        Host.Run(9);
        Assert.Equal(new Vector3(2, 2), mover.transform.position);
        Assert.True(mover.Paused);

        // Resumed, it stays at the last waypoint and stops again.
        mover.TogglePause();
        Host.Run(2);
        Assert.Equal(new Vector3(2, 2), mover.transform.position);
        Assert.True(mover.Paused);
    }

    [Fact]
    public void Synchronizer_AdjustMovesTheCapOnlyOnceItIsPassed()
    {
        var synchronizer = new GameObject("S", typeof(Synchronizer)).GetComponent<Synchronizer>();

        // A value past the cap moves the cap to that value plus 1: 0.3 gives 1.3, 1.0 is still
        // under 1.3 so the cap stays 1.3, and 1.5 gives 2.5.
        Assert.Equal(1.3f, synchronizer.Adjust(0.3f));
        Assert.Equal(1.3f, synchronizer.Adjust(1.0f));
        Assert.Equal(2.5f, synchronizer.Adjust(1.5f));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Kickoff_DropsItsRiderAndLetsThemFallThrough(bool riding)
    {
        KickoffPlayerFromPlatform platform = null;
        Collider2D shadow = null;
        Transform other = null;
        Load(() =>
        {
            Level();
            platform = Make<KickoffPlayerFromPlatform>("Platform");
            shadow = Make<Collider2D>("Shadow", platform.transform);
            other = new GameObject("Other").transform;
        });
        var player = GameObject.FindGameObjectWithTag("Player").transform;
        // Riding means the player is a child of the platform's shadow collider; otherwise it hangs
        // under an unrelated object.
        player.SetParent(riding ? shadow.transform : other);

        // DoIt frees only a rider and leaves any other parent alone. In both cases the shadow
        // collider is disabled for about a second, so the player can fall through.
        platform.DoIt();
        Assert.Equal(riding ? null : other, player.parent);
        Assert.False(shadow.enabled);
        Host.Run(1.1f);
        Assert.True(shadow.enabled);
    }

    [Fact]
    public void ScaleOnCollision_GrowsWhileThePlayerIsInside()
    {
        ScaleOnCollision scaler = null;
        Collider2D player = null, enemy = null;
        Load(() =>
        {
            scaler = Make<ScaleOnCollision>("Scaler", null, typeof(Collider2D));
            scaler.ObjectToScale = new GameObject("Sign").transform;
            player = Make<Collider2D>("Player");
            player.gameObject.tag = "Player";
            enemy = Make<Collider2D>("Enemy");
        });
        float Scale() => scaler.ObjectToScale.localScale.x;

        // A contact from an untagged collider leaves the scale at 1.
        Contact(scaler, enemy);
        Host.Run(0.5f);
        Assert.Equal(1, Scale());
        // With the Player-tagged collider inside, the scale grows toward 2: 1.4 after 0.1 s, near
        // 2 after 1.1 s, equal on x and y. After the exit it shrinks back near 1 within 1 s.
        Contact(scaler, player);
        Host.Run(0.1f);
        Assert.Equal(1.4f, Scale(), 3);
        Host.Run(1);
        Assert.InRange(Scale(), 1.92f, 2);
        Assert.Equal(Scale(), scaler.ObjectToScale.localScale.y);
        Contact(scaler, player, "OnTriggerExit2D");
        Host.Run(1);
        Assert.InRange(Scale(), 1, 1.08f);
    }

    [Fact]
    public void TriggerEvent_FiresForItsTagFilters()
    {
        TriggerEvent trigger = null;
        Collider2D player = null, enemy = null;
        Load(() =>
        {
            trigger = Make<TriggerEvent>("Trigger", null, typeof(Collider2D));
            // Only the enter event has a tag filter, so the enemy's exit counts while its enter
            // does not.
            trigger.OnTriggerEnter2DTagFilter = "Player";
            trigger.OnTriggerEnter2DEvent = new UnityEvent();
            trigger.OnTriggerExit2DEvent = new UnityEvent();
            player = Make<Collider2D>("Player");
            player.gameObject.tag = "Player";
            enemy = Make<Collider2D>("Enemy");
        });
        int entered = 0, exited = 0;
        trigger.OnTriggerEnter2DEvent.AddListener(() => entered++);
        trigger.OnTriggerExit2DEvent.AddListener(() => exited++);

        Contact(trigger, enemy);
        Contact(trigger, enemy, "OnTriggerExit2D");
        Assert.Equal((0, 1), (entered, exited));
        Contact(trigger, player);
        Assert.Equal((1, 1), (entered, exited));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TimedDestructor_DestroysAndMayDetachChildren(bool detach)
    {
        TimedObjectDestructor destructor = null;
        GameObject smoke = null;
        Load(() =>
        {
            destructor = Make<TimedObjectDestructor>("Explosion");
            destructor.detachChildren = detach;
            // With a 2 s timeout the object is alive at 1.9 s and gone by 2.1 s. The bool checks
            // use Object's conversion, which is false once destroyed.
            destructor.timeOut = 2;
            smoke = new GameObject("Smoke");
            smoke.transform.SetParent(destructor.transform);
        });

        Host.Run(1.9f);
        Assert.True(destructor);
        Host.Run(0.2f);
        Assert.False(destructor);
        // The smoke child survives only when detachChildren moved it out before the destroy.
        Assert.Equal(detach, (bool)smoke);
    }

    [Fact]
    public void TakeBath_HealsThePlayerAndEmpties()
    {
        Scenes.RegisterAll();
        Host.LoadFirstScene("2_House");
        var player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
        player.viruses = 5;
        // The bath water is found by name through GameManager and activated before the player
        // touches it.
        GameManager.Instance.FindSceneObject("Bath Water", out var bath);
        bath.SetActive(true);

        // One frame after the contact, the player's viruses drop from 5 to 2 and the water is
        // hidden.
        Contact(bath.GetComponent<Collider2D>(), player);
        Host.Frame();

        Assert.Equal(2, player.viruses);
        Assert.False(bath.activeSelf);
    }

    [Fact]
    public void Spawner_SpawnsOneMoreThanItsCountWithinItsBounds()
    {
        RandomObjectSpawner spawner = null;
        Load(() =>
        {
            spawner = Make<RandomObjectSpawner>("Clouds");
            spawner.PrefabToBeSpawned = Host.Prefab(() => new GameObject("Cloud"));
            // ObjectCount 2 still yields three clouds within 2 s, with spawns 0.1 to 0.2 s apart.
            spawner.ObjectCount = 2;
            spawner.MaximumX = 10;
            spawner.MinimumY = -1;
            spawner.MaximumY = 1;
            spawner.MinimumScale = 0.5f;
            spawner.MaximumScale = 2;
            spawner.MinimumInterval = 0.1f;
            spawner.MaximumInterval = 0.2f;
        });

        Host.Run(2);

        Assert.Equal(3, spawner.transform.childCount);
        for (var i = 0; i < 3; i++)
        {
            // Each cloud is a child of the spawner, placed within 0 to 10 on x and -1 to 1 on y,
            // with one random scale from 0.5 to 2 used on both axes.
            var cloud = spawner.transform.GetChild(i);
            Assert.InRange(cloud.position.x, 0, 10);
            Assert.InRange(cloud.position.y, -1, 1);
            Assert.InRange(cloud.localScale.x, 0.5f, 2);
            Assert.Equal(cloud.localScale.x, cloud.localScale.y);
        }
    }

    [Fact]
    public void FadeAwayUI_SetsTheAlphaThenFades()
    {
        Graphic[] graphics = null;
        Load(() =>
        {
            var fade = Make<FadeAwayUI>("Title");
            // The colour alpha of every child graphic is 0.8 right after loading. The fade to 0.1
            // starts between 1.9 s and 2.1 s and is read from the stub's TargetAlpha, which stays
            // 1 until then.
            fade.InitialAlpha = 0.8f;
            fade.FinallAlpha = 0.1f;
            graphics = new Graphic[] { Make<Image>("Logo", fade.transform), Make<Text>("Name", fade.transform) };
        });

        Assert.All(graphics, g => Assert.Equal(0.8f, g.color.a));
        Host.Run(1.9f);
        Assert.All(graphics, g => Assert.Equal(1, g.TargetAlpha));
        Host.Run(0.2f);
        Assert.All(graphics, g => Assert.Equal(0.1f, g.TargetAlpha));
    }

    /// <summary>
    /// A 900 by 2000 screen is narrower than 9:16 (0.45 against 0.5625), so the view keeps full
    /// width with height 0.45 / 0.5625 = 0.8, centred at y 0.1. A 1920 by 1080 screen is wider, so
    /// the width is 0.5625 / 1.778 ≈ 0.316, centred at x 0.342.
    /// </summary>
    [Theory]
    [InlineData(900, 2000, 0, 0.1f, 1, 0.8f)]
    [InlineData(1920, 1080, 0.342f, 0, 0.316f, 1)]
    public void FixCamera_LetterboxesToNineBySixteen(int width, int height, float x, float y, float w, float h)
    {
        // Set before Load so the screen size is in place when the scene is built.
        Screen.width = width;
        Screen.height = height;
        Camera camera = null;
        Load(() => camera = Make<Camera>("Main Camera", null, typeof(FixCamera)));

        var rect = camera.rect;
        Assert.Equal(new[] { x, y, w, h }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Mathf.Abs(a - b) < 0.001f);
    }

    [Fact]
    public void SoftMaskSetup_HidesTheMaskAndMasksTheChildImages()
    {
        Image mask = null, child = null;
        Load(() =>
        {
            // SoftMaskSetup on the Window image hides its own graphic and adds SoftMaskable to the
            // child image but not to itself.
            mask = Make<Image>("Window", null, typeof(SoftMaskSetup));
            child = Make<Image>("View", mask.transform);
        });

        Assert.False(mask.GetComponent<SoftMask>().showMaskGraphic);
        Assert.NotNull(child.GetComponent<SoftMaskable>());
        Assert.Null(mask.GetComponent<SoftMaskable>());
    }
}
