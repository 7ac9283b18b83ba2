/*
 * Tests for sprite, tile and counter components. Most tests build their objects inside Load, using
 * the GameTest helpers, and keep references to them in locals captured by the build lambda. They
 * then drive the component by a direct call, a single Host.Frame or Host.Run, and assert on
 * sprites, colours, positions and the global random state. The tile tests skip scene loading and
 * call GetTileData directly on instances created with ScriptableObject.CreateInstance.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

public class SpriteTests : GameTest
{
    /// <summary>
    /// These sprites differ only by name, so the tests tell them apart by reference, with
    /// Assert.Same and Assert.Contains.
    /// </summary>
    static Sprite Sprite(string name) => new Sprite { name = name };

    [Fact]
    public void RandomizeChildrenSprites_VariesEachRenderer()
    {
        RandomizeChildrenSprites wall = null;
        Load(() =>
        {
            // The Wall object carries its own SpriteRenderer and Brick is its child, so
            // GetComponentsInChildren returns both renderers, the parent's included.
            wall = Make<RandomizeChildrenSprites>("Wall", null, typeof(SpriteRenderer));
            wall.Sprites = new[] { Sprite("A"), Sprite("B") };
            // A flip chance of 1 makes the outcome certain, which is why every renderer must end
            // with flipX true and flipY false.
            wall.ChanceFlipX = 1;
            Make<SpriteRenderer>("Brick", wall.transform);
        });
        var renderers = wall.GetComponentsInChildren<SpriteRenderer>();
        foreach (var r in renderers)
        {
            // The test starts each renderer at grey 0.8 with alpha 0.5, then expects Run to keep
            // the three channels equal, stay within 0.7 to 0.9 and leave alpha at 0.5.
            r.color = new Color(0.8f, 0.8f, 0.8f, 0.5f);
        }

        wall.Run();

        Assert.All(renderers, r =>
        {
            Assert.Contains(r.sprite, wall.Sprites);
            Assert.InRange(r.color.r, 0.7f, 0.9f);
            Assert.Equal((r.color.r, r.color.r, 0.5f), (r.color.g, r.color.b, r.color.a));
            Assert.Equal((true, false), (r.flipX, r.flipY));
        });
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void RandomizeChildrenSprites_RefusesMissingSprites(int length)
    {
        var wall = new GameObject("Wall", typeof(RandomizeChildrenSprites), typeof(SpriteRenderer))
            .GetComponent<RandomizeChildrenSprites>();
        // Length 0 gives an empty array and length 1 gives one null entry. xUnit's
        // Assert.Throws<Exception> needs exactly System.Exception in both cases, not a subclass.
        wall.Sprites = new Sprite[length];

        Assert.Throws<Exception>(wall.Run);
    }

    [Fact]
    public void Palettes_ChainCopiesRightwardUpToTheMaximum()
    {
        // Counter is static, so its value lasts across tests in the same process; the test sets it
        // through reflection so each run starts from the same value.
        typeof(GenerateRandomPalettes).GetField("Counter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        Load(() => Make<GenerateRandomPalettes>("Palette", null, typeof(Renderer)).Maximum = 3);

        Host.Run(0.2f);

        // FindObjectOfType only finds active objects, so deactivating each palette makes the next
        // call return a different one. Up to five are collected, and TakeWhile stops at the first
        // null, so an extra copy beyond the expected four would fail the position check.
        var palettes = Enumerable.Range(0, 5).Select(_ => UnityEngine.Object.FindObjectOfType<GenerateRandomPalettes>())
            .TakeWhile(p => p != null).Select(p =>
            {
                p.gameObject.SetActive(false);
                return p;
            }).ToList();
        Assert.Equal(new[] { 0f, 10, 20, 30 }, palettes.Select(p => p.transform.position.x).OrderBy(x => x));
        // With Maximum 3 the expected positions are the original at x 0 and copies at 10, 20 and
        // 30; among their materials, exactly three distinct non-zero hue shifts are expected.
        Assert.Equal(3, palettes.Select(p => p.GetComponent<Renderer>().material.GetFloat("_HueShift")).Distinct().Count(h => h != 0));
    }

    [Fact]
    public void SpriteSwap_TakesTheSameNamedSpriteFromItsSheet()
    {
        var blue = Sprite("Walk_1");
        // The sheet registered at NpcSprites/Blue holds the instance blue, named Walk_1. Body
        // shows another sprite with that same name and must be switched to blue, while Hat has no
        // match in the sheet and must keep its own sprite.
        Host.RegisterResources("NpcSprites/Blue", Sprite("Walk_0"), blue);
        SpriteRenderer body = null, hat = null;
        Load(() =>
        {
            var npc = Make<SpriteSwap>("Npc");
            npc.SpriteSheetName = "Blue";
            body = Make<SpriteRenderer>("Body", npc.transform);
            body.sprite = Sprite("Walk_1");
            hat = Make<SpriteRenderer>("Hat", npc.transform);
            hat.sprite = Sprite("Hat");
        });
        var own = hat.sprite;

        Host.Frame();

        Assert.Same(blue, body.sprite);
        Assert.Same(own, hat.sprite);
    }

    /// <summary>
    /// x is fixed at 3, so only y varies. The y 5 row lies three quarters of the way from the -10
    /// colour to the 10 colour in each channel; for red, 0.3176 + 0.75 × 0.0667 ≈ 0.3676.
    /// </summary>
    [Theory]
    [InlineData(10, 0.3843137f, 0.1921569f, 0.7490196f)]
    [InlineData(-10, 0.31764707f, 0.75686276f, 0.9490196f)]
    [InlineData(5, 0.3676470f, 0.3333334f, 0.7990196f)]
    public void GradientTile_ColoursByHeight(int y, float r, float g, float b)
    {
        var tile = ScriptableObject.CreateInstance<GradientTile>();
        tile.m_Sprite = Sprite("Sky");
        var data = new TileData();

        tile.GetTileData(new Vector3Int(3, y, 0), new ITilemap(), ref data);

        Assert.Same(tile.m_Sprite, data.sprite);
        Assert.Equal(new[] { r, g, b, 1 }, new[] { data.color.r, data.color.g, data.color.b, data.color.a },
            (a, e) => Mathf.Abs(a - e) < 0.0001f);
    }

    [Fact]
    public void RandomTile_KeepsOneSpritePerCellAndTheGlobalSequence()
    {
        var tile = ScriptableObject.CreateInstance<RandomTile>();
        tile.m_Sprites = new[] { Sprite("A"), Sprite("B"), Sprite("C") };
        Sprite At(int x, int y)
        {
            var data = new TileData();
            tile.GetTileData(new Vector3Int(x, y, 0), new ITilemap(), ref data);
            return data.sprite;
        }

        var row = Enumerable.Range(0, 20).Select(x => At(x, 4)).ToList();
        // Random.state is saved, the next value is read, and the state is restored. Calling At(7,
        // 7) must then leave that same value next, so GetTileData must not advance the global
        // sequence.
        var state = UnityEngine.Random.state;
        var next = UnityEngine.Random.value;
        UnityEngine.Random.state = state;
        At(7, 7);

        Assert.Equal(next, UnityEngine.Random.value);
        Assert.Equal(row, Enumerable.Range(0, 20).Select(x => At(x, 4)));
        Assert.True(row.Distinct().Count() > 1);
    }

    class PathTile : RuleTile<PathTile.Neighbor>
    {
        /// <summary>
        /// The nested Neighbor hides RuleTile.Neighbor through new, so the generic argument is a
        /// type of its own that the test can tell apart.
        /// </summary>
        public new class Neighbor : RuleTile.Neighbor
        {
        }
    }

    [Fact]
    public void RuleTile_PinsItsNeighbourType()
    {
        RuleTile tile = ScriptableObject.CreateInstance<PathTile>();

        Assert.Equal(typeof(PathTile.Neighbor), tile.m_NeighborType);
    }

    [Fact]
    public void TestUI_CountsFasterEveryTwelveSeconds()
    {
        Text counter = null;
        Load(() =>
        {
            counter = Make<Text>("Counter", null, typeof(TestUI));
            counter.GetComponent<TestUI>().ImagePrefab = Host.Prefab(() => new GameObject("Image", typeof(Image)));
            counter.GetComponent<TestUI>().ImagesLayout = new GameObject("Layout").transform;
        });
        var layout = counter.GetComponent<TestUI>().ImagesLayout;

        // The counter reads 100 after 1 s, then time × 5000 with one image at 12.1 s, then time ×
        // 250000 with two at 24.1 s. Each 12 s step multiplies the rate by 50 and adds one image
        // to the layout.
        Host.Run(1);
        Assert.Equal("100", counter.text);
        Host.Run(11.1f);
        Assert.Equal((1, Mathf.RoundToInt(Time.time * 5000).ToString()), (layout.childCount, counter.text));
        Host.Run(12);
        Assert.Equal((2, Mathf.RoundToInt(Time.time * 250000).ToString()), (layout.childCount, counter.text));
    }
}
