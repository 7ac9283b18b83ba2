/*
 * Tests for world objects: a ship on a river, a waterfall fill point, a rising stream, the
 * Oracle's darkness, a torch that is put out, and wind on torches. Each group has a builder that
 * loads a one-scene level through Load and stores its components in instance fields. Each test
 * calls its builder first, then drives the objects with Contact, direct method calls, Host.Frame
 * and Host.Run. The assertions check positions, active flags, Animator bools, inventory contents
 * and the clip last played on the player. xUnit creates a new class instance for every test, so
 * these fields never carry over between tests.
 */
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    CharacterController2D _player;
    ShipActivator _activator;
    ShipCourse _course;
    ShipCoursePoint _point;
    Transform _ship;

    // The river: a dock activating the ship, whose course runs from x 2 to 12 at speed 5 with a
    // 1 s wait at each end; a course point halves the speed for 10 s.
    void River(float playerX)
    {
        Load(() =>
        {
            // Level supplies the object tagged Player and the Inventory and GameManager singletons
            // that the ship and fire tests use.
            Level();
            _player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
            _player.transform.position = new Vector3(playerX, 0);
            var river = new GameObject("ShipOnTheRiver");
            _course = Make<ShipCourse>("Course", river.transform);
            _course.InitialSpeed = 5;
            _course.WaitAtEndpoint = 1;
            _course.Begin = new GameObject("Begin").transform;
            _course.Begin.position = new Vector3(2, 0);
            _course.End = new GameObject("End").transform;
            _course.End.position = new Vector3(12, 0);
            _ship = new GameObject("Ship").transform;
            _course.Ship = _ship;
            // The Hull child holds the ship's collider, which the course-point test reaches
            // through _ship.GetChild(0).
            Make<Collider2D>("Hull", _ship);
            _point = Make<ShipCoursePoint>("Point", _course.transform, typeof(Collider2D));
            _point.SpeedChangeCurve = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(10, 0.5f));
            // The river starts inactive, so the tests can use activeSelf to see whether the
            // activator has launched the ship.
            river.SetActive(false);
            _activator = Make<ShipActivator>("Dock", null, typeof(Collider2D));
            _activator.ShipOnTheRiver = river;
            _activator.Sfx = new AudioClip();
        });
    }

    /// <summary>
    /// Sail launches the ship directly, without the dock, the inventory or a contact. It lets one
    /// frame pass before calling Move.
    /// </summary>
    void Sail()
    {
        _activator.ShipOnTheRiver.SetActive(true);
        Host.Frame();
        _course.Move();
    }

    [Fact]
    public void ShipActivator_PutsTheShipOnTheRiver()
    {
        River(0);
        Inventory.Instance.TryToAdd("Ship");

        // Contact sends OnTriggerEnter2D both ways, the same way the host reports a real trigger
        // contact.
        Contact(_activator, _player);
        Host.Frame();

        Assert.True(_activator.ShipOnTheRiver.activeSelf);
        Assert.True(GameManager.Instance.IsShipOnTheRiver);
        Assert.False(Inventory.Instance.Contains("Ship"));
        Assert.Same(_activator.Sfx, _player.GetComponent<AudioSource>().LastOneShot);
        // The player stands at x 0, which is nearer the Begin point at 2, so the ship is placed
        // there.
        Assert.Equal(new Vector3(2, 0), _ship.position);
        _course.Move();
        Host.Run(1);
        // One second at speed 5 from x 2 should reach x 7; the ±0.2 range allows for frame steps.
        Assert.InRange(_ship.position.x, 6.8f, 7.2f);
    }

    [Fact]
    public void ShipActivator_NeedsTheShipAndWorksOnce()
    {
        River(0);
        // Without the Ship item the contact does nothing. With the item it launches the ship;
        // after that, a second Ship item and a second contact leave that item in the inventory.
        Contact(_activator, _player);
        Assert.False(_activator.ShipOnTheRiver.activeSelf);

        Inventory.Instance.TryToAdd("Ship");
        Contact(_activator, _player);
        Inventory.Instance.TryToAdd("Ship");
        Contact(_activator, _player);

        Assert.True(_activator.ShipOnTheRiver.activeSelf);
        Assert.True(Inventory.Instance.Contains("Ship"));
    }

    /// <summary>
    /// A player at 0 is nearer Begin at 2, so the ship restarts there heading forward. A player at
    /// 11 is nearer End at 12, so it restarts there heading backward. In both cases Restart also
    /// leaves the ship stopped.
    /// </summary>
    [Theory]
    [InlineData(0, 2, Direction.FORWARD)]
    [InlineData(11, 12, Direction.BACKWARD)]
    public void ShipCourse_RestartsAtTheEndNearerThePlayer(float playerX, float x, Direction direction)
    {
        River(playerX);
        Sail();
        Host.Run(1);

        _course.Restart();

        Assert.Equal(new Vector3(x, 0), _ship.position);
        Assert.Equal(direction, _course.Direction);
        Assert.False(_course.Moving);
    }

    [Fact]
    public void ShipCourse_TurnsAndWaitsAtEachEnd()
    {
        River(0);
        Sail();

        // The run from 2 to 12 at speed 5 takes 2 s, so at 2.1 s the ship sits at 12 facing
        // backward. At 2.9 s it is still inside its 1 s wait. It leaves at 3 s, reaches 2 at 5 s,
        // and at 5.3 s is waiting there facing forward. By 6.5 s its wait has ended and x is past
        // 2.
        Host.Run(2.1f);
        Assert.Equal((12f, Direction.BACKWARD), (_ship.position.x, _course.Direction));
        Host.Run(0.8f);
        Assert.Equal(12, _ship.position.x);
        Host.Run(2.4f);
        Assert.Equal((2f, Direction.FORWARD), (_ship.position.x, _course.Direction));
        Host.Run(1.2f);
        Assert.True(_ship.position.x > 2);
    }

    [Fact]
    public void ShipCoursePoint_SlowsForwardAndSpeedsUpBackward()
    {
        River(0);
        Sail();
        // The contact with the Hull collider starts the course point's speed change.
        Contact(_point, _ship.GetChild(0));

        Host.Run(1);
        // At half speed, 2.5 per second, one second moves the ship from 2 to about 4.5. Back from
        // 12 at 10 per second, the 0.5 s after 5 s brings it to about 7.
        Assert.InRange(_ship.position.x, 4.3f, 4.7f);
        // At the end by 4 s, it leaves at 5 s at double speed.
        Host.Run(4.5f);
        Assert.InRange(_ship.position.x, 6.5f, 8);
    }

    FallFillPoint _fill;

    void Falls()
    {
        Load(() =>
        {
            Level();
            // Hydria and HydriaFilled start inactive, so the tests read placing and filling from
            // their activeSelf flags.
            _fill = Make<FallFillPoint>("FillPoint");
            _fill.Player = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterController2D>();
            _fill.Hydria = new GameObject("Hydria");
            _fill.Hydria.SetActive(false);
            _fill.HydriaFilled = new GameObject("HydriaFilled");
            _fill.HydriaFilled.SetActive(false);
            _fill.PlaceHydriaSFX = new AudioClip();
            _fill.FillHydriaSFX = new AudioClip();
        });
    }

    /// <summary>
    /// Sounds are checked through the clip last played as a one-shot on the player's AudioSource.
    /// </summary>
    AudioClip LastSound => _fill.Player.GetComponent<AudioSource>().LastOneShot;

    [Fact]
    public void FallFillPoint_FillsThePlacedHydria()
    {
        Falls();
        Inventory.Instance.TryToAdd("Hydria");

        // Once the Hydria is placed and filling is allowed, the fill must come between 2.9 s and
        // 3.1 s. At that point the filled jar replaces the empty one and the fill clip plays.
        _fill.PlaceHydria();
        _fill.AllowHydraToFill();
        Assert.True(_fill.Hydria.activeSelf);
        Assert.Same(_fill.PlaceHydriaSFX, LastSound);
        Host.Run(2.9f);
        Assert.False(_fill.HydriaFilled.activeSelf);
        Host.Run(0.2f);

        Assert.False(_fill.Hydria.activeSelf);
        Assert.True(_fill.HydriaFilled.activeSelf);
        Assert.Same(_fill.FillHydriaSFX, LastSound);
    }

    [Fact]
    public void FallFillPoint_NeedsTheHydriaAndTheFlag()
    {
        Falls();
        // Without the Hydria item, PlaceHydria shows nothing. When the jar was placed 5 s earlier
        // but filling was not yet allowed, allowing it must fill the jar within one frame.
        _fill.PlaceHydria();
        Assert.False(_fill.Hydria.activeSelf);

        Inventory.Instance.TryToAdd("Hydria");
        _fill.PlaceHydria();
        Host.Run(5);
        Assert.False(_fill.HydriaFilled.activeSelf);
        _fill.AllowHydraToFill();
        Host.Frame();
        Assert.True(_fill.HydriaFilled.activeSelf);
    }

    UpStreamAnimation _stream;
    /// <summary>
    /// The water starts at Low; the tests compare against it exactly to check that the water has
    /// returned to rest.
    /// </summary>
    static readonly Vector3 Low = new Vector3(3, -16.25f, 1);

    Vector3 Water => _stream.ObjectToAnimate.transform.position;

    void Stream()
    {
        Load(() =>
        {
            _stream = Make<UpStreamAnimation>("UpStream", null, typeof(Animator));
            _stream.ObjectToAnimate = new GameObject("Water");
            _stream.ObjectToAnimate.transform.position = Low;
        });
    }

    [Fact]
    public void UpStream_RisesFallsAndStops()
    {
        Stream();

        // After 12.5 s of rising, the water should be near y -4.625, checked to one decimal place.
        // By 25.5 s the OnWaterDown bool is set and y is between 0 and 7, and 3 s later the water
        // must be back exactly at Low.
        _stream.SendWaterUp();
        Host.Run(12.5f);
        Assert.Equal(-4.625f, Water.y, 1);
        Host.Run(13);
        Assert.True(_stream.GetComponent<Animator>().GetBool("OnWaterDown"));
        Assert.InRange(Water.y, 0, 7);
        Host.Run(3);
        Assert.Equal(Low, Water);
    }

    [Fact]
    public void UpStream_QuickDownTakesTimeByHeight()
    {
        Stream();
        _stream.SendWaterUp();
        Host.Run(12.5f);

        // From the height reached after 12.5 s, the quick descent must take longer than 1.4 s and
        // be done by 1.6 s.
        _stream.SendWaterDownQuick();
        Host.Run(1.4f);
        Assert.True(_stream.GetComponent<Animator>().GetBool("OnWaterDown"));
        Assert.NotEqual(Low, Water);
        Host.Run(0.2f);
        Assert.Equal(Low, Water);
    }

    [Fact]
    public void UpStream_OnlyRisingWaterGoesDown()
    {
        Stream();
        // Calls to lower the water before any rise must leave OnWaterDown false and the water at
        // Low. After a 5 s rise, StopWater must bring it back to Low within 1 s.
        _stream.SendWaterDown();
        _stream.SendWaterDownQuick();
        Host.Run(1);
        Assert.False(_stream.GetComponent<Animator>().GetBool("OnWaterDown"));
        Assert.Equal(Low, Water);

        _stream.SendWaterUp();
        Host.Run(5);
        _stream.StopWater();
        Host.Run(1);
        Assert.Equal(Low, Water);
    }

    DarkenAsIWalk _darkness;
    SpriteRenderer _ground, _hidden, _sign, _statue;

    // The Oracle's darkness: dark from x 0 to 20 (0.6 with the fire), the altar from 10 to 30,
    // the ground (one renderer inactive, one kept) and the statue.
    void Oracle()
    {
        Load(() =>
        {
            _darkness = Make<DarkenAsIWalk>("Darkness", null, typeof(SpriteRenderer));
            Make<SpriteMask>("Hole", _darkness.transform).enabled = false;
            _darkness.DarkStartsAt = 0;
            _darkness.DarkEndAlphaOnFire = 0.6f;
            _darkness.AltarStartsAt = 10;
            _darkness.AltarEndsAt = 30;
            _darkness.GroundGroup = new GameObject("Ground");
            _ground = Make<SpriteRenderer>("Floor", _darkness.GroundGroup.transform);
            _hidden = Make<SpriteRenderer>("Rubble", _darkness.GroundGroup.transform);
            _hidden.gameObject.SetActive(false);
            _sign = Make<SpriteRenderer>("Sign", _darkness.GroundGroup.transform);
            _sign.gameObject.tag = "NoBlackout";
            _darkness.InsideStatueGroup = new GameObject("Statue");
            _statue = Make<SpriteRenderer>("Head", _darkness.InsideStatueGroup.transform);
        });
    }

    /// <summary>
    /// Dark moves the darkness to x, lets one frame pass so the new position is used, and returns
    /// the overlay's alpha.
    /// </summary>
    float Dark(float x)
    {
        _darkness.transform.position = new Vector3(x, 0);
        Host.Frame();
        return _darkness.GetComponent<SpriteRenderer>().color.a;
    }

    [Fact]
    public void Darkness_FollowsXUntilTheFireIsCollected()
    {
        Oracle();

        // x 10 is halfway through the dark range from 0 to 20, so the alpha is 0.5. The ground
        // renderers follow that alpha, the inactive Rubble included. The Sign tagged NoBlackout
        // stays at 1, and the statue's green becomes 0.85.
        Assert.Equal(0.5f, Dark(10), 3);
        Assert.Equal(new[] { 0.5f, 0.5f, 1 }, new[] { _ground.color.a, _hidden.color.a, _sign.color.a });
        Assert.Equal(0.85f, _statue.color.g, 3);

        // After the fire is collected, x 40 gives the on-fire alpha 0.6. The ground goes back to
        // full alpha, the statue's green drops to 0.7 and the child SpriteMask is switched on.
        _darkness.OnFireCollected();
        Assert.Equal(0.6f, Dark(40), 3);
        Assert.Equal(1, _ground.color.a);
        Assert.Equal(0.7f, _statue.color.g, 3);
        Assert.True(_darkness.GetComponentInChildren<SpriteMask>().enabled);
    }

    [Fact]
    public void Darkness_WithTheFireLightsTheAltarFromItsCentre()
    {
        Oracle();
        // The expected 0.44 for x 28 is 0.6 × 0.733, the on-fire alpha scaled by the fraction
        // given in the test's comment.
        _darkness.OnFireCollected();

        // 8 from the centre of 10 to 30: 0.8 of the half size, 0.73 past its first quarter.
        Assert.Equal(0.44f, Dark(28), 3);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PutOffFire_UsesTheFire(bool held)
    {
        PutOffFire torch = null;
        Load(() =>
        {
            Level();
            torch = Make<PutOffFire>("Torch", null, typeof(AudioSource));
        });
        // The torch's sound must play only when Fire was held, and Fire must be absent from the
        // inventory afterward in both cases.
        if (held)
        {
            Inventory.Instance.TryToAdd("Fire");
        }

        torch.Now();

        Assert.Equal(held, torch.GetComponent<AudioSource>().isPlaying);
        Assert.False(Inventory.Instance.Contains("Fire"));
    }

    [Fact]
    public void Wind_BlowsOnTheTorchesInTurn()
    {
        WindOnTorches wind = null;
        Animator[] torches = null;
        Load(() =>
        {
            wind = Make<WindOnTorches>("Torches");
            wind.IntervalBetweenBlows = 5;
            torches = new[] { Make<Animator>("T0", wind.transform), Make<Animator>("T1", wind.transform) };
        });
        // Blown reads each torch's WindBlow bool and then clears it, so each check sees only the
        // blows since the last one.
        bool[] Blown()
        {
            var blown = System.Array.ConvertAll(torches, t => t.GetBool("WindBlow"));
            System.Array.ForEach(torches, t => t.SetBool("WindBlow", false));
            return blown;
        }

        // T0 is blown at once, T1 after 5.1 s, and T0 again after 10.1 s. Once the component is
        // disabled, 10 s pass with no blows.
        Assert.Equal(new[] { true, false }, Blown());
        Host.Run(5.1f);
        Assert.Equal(new[] { false, true }, Blown());
        Host.Run(5);
        Assert.Equal(new[] { true, false }, Blown());
        wind.enabled = false;
        Host.Run(10);
        Assert.Equal(new[] { false, false }, Blown());
    }
}
