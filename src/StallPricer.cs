/*
 * On start, checks that a stall holds at most one Collectable and shows that item's price as the
 * stall's talking text. It logs errors when there are several collectables or when an inventory
 * item still has the default name "Item".
 */
using UnityEngine;

public class StallPricer : MonoBehaviour
{
    void Start()
    {
        var collectables = GetComponentsInChildren<Collectable>();
        
        if (collectables.Length > 0)
        {
            if (collectables.Length > 1)
            {
                Debug.LogError($"I found more than one Collectable for '{gameObject.name}'. There must be only ONE.");
                // With more than one collectable the price is not shown at all.
                return;
            }

            if ("Item".Equals(collectables[0].gameObject.name) && collectables[0] is CollectableToInventory)
            {
                Debug.LogError($"You need to rename the Item object in '{gameObject.name}'.");
            }

            // The name check only logs an error, so the price is still shown in that case.
            int price = collectables[0].Price;

            // Show price, only if defined.
            if (price > 0)
            {
                var t = GetComponentInChildren<CharacterTalkingBehavior>();
                if (t)
                {
                    t.Monologue = price.ToString();
                }
            }
        }
    }
}
