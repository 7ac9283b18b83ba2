/*
 * Every LateUpdate, swaps each child sprite for the sprite with the same name in the sheet set by
 * SpriteSheetName under Resources/NpcSprites. A renderer whose sprite has no match in the sheet
 * keeps its current sprite.
 */
using UnityEngine;

public class SpriteSwap : MonoBehaviour
{

    public string SpriteSheetName;

    void LateUpdate()
    {
        if (!string.IsNullOrEmpty(SpriteSheetName))
        {
            // The sheet is loaded again on every frame, and an empty name turns the whole swap
            // off.
            var sprites = Resources.LoadAll<Sprite>("NpcSprites/" + SpriteSheetName);
            var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

            foreach (SpriteRenderer spriteRenderer in spriteRenderers)
            {
                var spriteName = spriteRenderer.sprite.name;
                // Matching is by sprite name only, so a replacement sheet must use the same sprite
                // names as the original.
                Sprite s = System.Array.Find(sprites, item => item.name == spriteName);
                if (s)
                {
                    spriteRenderer.sprite = s;
                }
            }
        }
    }
}
