/*
 * Runs the Inventory singleton through add, duplicate add, remove, save and reload, checking
 * Contains and the Describe text after each step. It ends with the UI empty while the saved entry
 * still holds Heart and Virus_1.
 */
using UnityEngine;
using Sprite = UnityEngine.Sprite;

public class InventoryTest : TestCase
{
    public Transform InventoryImages;
    public GameObject UIInventoryImagePrefab;
    public Sprite[] InventorySprites;

    public override void Execute()
    {
        Assert(false, Inventory.Instance.Contains("Rose"));

        Inventory.Instance.TryToAdd("Rose");
        Assert(true, Inventory.Instance.Contains("Rose"));

        Inventory.Instance.TryToAdd("Food");

        Assert("[2] Rose Food", Inventory.Instance.Describe());

        Inventory.Instance.Remove("Rose");
        Assert(false, Inventory.Instance.Contains("Rose"));
        Assert("[1] Food", Inventory.Instance.Describe());

        Inventory.Instance.TryToAdd("Rose");
        // A re-added item goes to the end of the sibling order, so Rose now follows Food.
        Assert("[2] Food Rose", Inventory.Instance.Describe());
        Inventory.Instance.TryToAdd("Rose");
        // TryToAdd refuses an item that is already present.
        Assert("[2] Food Rose", Inventory.Instance.Describe());

        Inventory.Instance.Remove("Rose");
        Inventory.Instance.Remove("Food");
        Assert("[0] ", Inventory.Instance.Describe());

        // Save and reload
        Inventory.Instance.TryToAdd("Heart");
        Inventory.Instance.TryToAdd("Virus_1");
        Assert("[2] Heart Virus_1", Inventory.Instance.Describe());
        Inventory.Instance.Save();

        Inventory.Instance.Remove("Heart");
        Inventory.Instance.Remove("Virus_1");
        // Remove detaches slots at once, so Reload rebuilds only from the saved Heart and Virus_1.
        Inventory.Instance.Reload();

        Assert("[2] Heart Virus_1", Inventory.Instance.Describe());
        Assert(false, Inventory.Instance.Contains("Rose"));
        Assert(true, Inventory.Instance.Contains("Virus_1"));
        Inventory.Instance.Remove("Heart");
        Inventory.Instance.Remove("Virus_1");
    }
}
