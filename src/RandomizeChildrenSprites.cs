/*
 * Gives every SpriteRenderer under this object a random sprite from the list, a random brightness
 * shift and random flips. Run does the whole pass, and the private helpers supply each random
 * choice. The helpers throw if the sprite list is empty or holds an unset entry.
 */
using System;
using UnityEngine;

public class RandomizeChildrenSprites : MonoBehaviour
{
    public Sprite[] Sprites;
    [Range(0, 1)] public float ChanceFlipX;
    [Range(0, 1)] public float ChanceFlipY;
    public float ColorValueVariation = .1f;

    public void Run()
    {
        // The search includes a SpriteRenderer on this object itself, not only on its children.
        var spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();

        foreach (SpriteRenderer spriteRenderer in spriteRenderers)
        {
            Sprite newSprite = GetRandomSprite();
            Debug.Log($"Replacing {spriteRenderer.sprite} with {newSprite}");
            spriteRenderer.sprite = newSprite;

            float colorValueVariation = GetRandomColorValueVariation();
            Debug.Log($"Replacing {spriteRenderer.color} with {colorValueVariation}");
            // The colour is split into HSV so that only the brightness changes while hue and
            // saturation stay the same. For example, with a variation of 0.1, a value of 0.5 ends
            // up somewhere between 0.4 and 0.6.
            Color.RGBToHSV(
                spriteRenderer.color,
                out float hue, out float saturation, out float valueBrightness
            );
            // The alpha is saved first because HSVToRGB returns an opaque colour, and it is put
            // back afterwards.
            var originalAlpha = spriteRenderer.color.a;

            var variatedColor = Color.HSVToRGB(
                h: hue,
                s: saturation,
                v: valueBrightness + colorValueVariation
            );
            variatedColor.a = originalAlpha;
            spriteRenderer.color = variatedColor;

            // The flips toggle the current state rather than setting it, so running Run twice can
            // undo an earlier flip.
            if (ShouldChangeFlipX())
            {
                spriteRenderer.flipX = !spriteRenderer.flipX;
            }

            if (ShouldChangeFlipY())
            {
                spriteRenderer.flipY = !spriteRenderer.flipY;
            }
        }
    }

    private Sprite GetRandomSprite()
    {
        if (Sprites == null || Sprites.Length == 0)
        {
            throw new Exception("Please define a list of possible Sprites.");
        }

        // The integer overload of Range excludes its upper bound, so the index always stays inside
        // the array.
        var randomSprite = Sprites[UnityEngine.Random.Range(0, Sprites.Length)];

        if (!randomSprite)
        {
            throw new Exception("Please add actual Sprites to the list.");
        }

        return randomSprite;
    }

    /// <summary>
    /// Picks a symmetric shift, so brightness is as likely to go down as up.
    /// </summary>
    private float GetRandomColorValueVariation()
    {
        return UnityEngine.Random.Range(
            -this.ColorValueVariation,
            this.ColorValueVariation
        );
    }

    private bool ShouldChangeFlipX()
    {
        return ShouldChangeFlip(ChanceFlipX);
    }

    private bool ShouldChangeFlipY()
    {
        return ShouldChangeFlip(ChanceFlipY);
    }

    /// <summary>
    /// A chance of 0 never flips, and a chance of 1 always flips, because the float Range can
    /// return 1 and the check uses &lt;=.
    /// </summary>
    private bool ShouldChangeFlip(float chance)
    {
        return chance > 0 && UnityEngine.Random.Range(0f, 1f) <= chance;
    }
}
