/*
 * Keeps collected items as UI slots under UIInventoryImages and saves their names to PlayerPrefs
 * as one comma-joined, Base64-encoded string. Awake catalogues the slot prefabs by name and then
 * rebuilds the slots from the saved string. From then on the UI holds the live state, and Save
 * must be called to write it back. Queries match on the name of the first Image inside each slot.
 * Static members read, copy and delete the saved entry under optional key prefixes without needing
 * an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    public static Inventory Instance;
    public Transform UIInventoryImages;
    public GameObject UIInventoryPrefabs;
    public static readonly char[] Separator = new char[] { ',' };

    private const string Key = "Inventory";
    private const string MainPrefsPrefix = "";
    private Dictionary<string, GameObject> _inventoryPrefabs;

    private void Awake()
    {
        // The first Inventory to wake becomes Instance, and later ones are not reachable through
        // it.
        if (Instance == null)
        {
            Instance = GetComponent<Inventory>();
        }

        // Without both references the prefab table stays null and nothing is loaded.
        if (UIInventoryImages == null || UIInventoryPrefabs == null)
        {
            Debug.LogError("All the properties for Inventory are required. There is something missing.");
            return;
        }

        _inventoryPrefabs = new Dictionary<string, GameObject>();
        // Each child of UIInventoryPrefabs is a template keyed by its name after the prefix. Two
        // children with the same key make Dictionary.Add throw, which stops Awake before Load.
        for (var i = 0; i < UIInventoryPrefabs.transform.childCount; i++)
        {
            var prefab = UIInventoryPrefabs.transform.GetChild(i).gameObject;
            _inventoryPrefabs.Add(ExtractItemName(prefab.name), prefab);
        }

        Load();
    }

    /// <summary>
    /// For example, "abcRose" gives "Rose", and a name shorter than three characters makes
    /// Substring throw.
    /// </summary>
    private string ExtractItemName(string name)
    {
        // Removes the three-character prefix.
        return name.Substring(3);
    }

    private void Add(string item)
    {
        if (_inventoryPrefabs.TryGetValue(item, out GameObject foundPrefab))
        {
            Instantiate(foundPrefab, UIInventoryImages);
        }
        else
        {
            Debug.LogError("Could not find the specified sprite: " + item);
        }
    }

    private void Load()
    {
        var items = ReadItems();
        foreach (var item in items)
        {
            Add(item);
        }
    }

    public static string[] ReadItems()
    {
        return Decode(PlayerPrefs.GetString(Key, ""));
    }

    /// <summary>
    /// Splitting drops empty entries, so a saved "Rose,,Food" still yields just Rose and Food.
    /// </summary>
    private static string[] Decode(string data)
    {
        var bytes = Convert.FromBase64String(data);
        return System.Text.Encoding.UTF8.GetString(bytes)
            .Split(Separator, StringSplitOptions.RemoveEmptyEntries);
    }

    private static string Encode(string[] items)
    {
        return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Join(",", items)));
    }

    public void Reload()
    {
        // Each slot is detached before Destroy, which only takes effect at the end of the frame,
        // so Count and the queries stop seeing old slots at once.
        for (var index = UIInventoryImages.transform.childCount - 1; index >= 0; index--)
        {
            var child = UIInventoryImages.transform.GetChild(index).GetComponentInChildren<Image>();
            child.transform.parent.SetParent(null);
            Destroy(child.transform.parent.gameObject);
        }

        Load();
    }

    public bool TryToAdd(string item)
    {
        if (!Contains(item))
        {
            Add(item);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the slot and item pairs whose names match, then compares the total with the number of
    /// items asked for. With slots Rose and Food, asking for Rose and Food gives 2 == 2.
    /// </summary>
    public bool ContainsAll(params string[] items)
    {
        var quantifier = 0;
        for (var i = 0; i < UIInventoryImages.transform.childCount; i++)
        {
            foreach (var item in items)
            {
                var child = UIInventoryImages.transform.GetChild(i).GetComponentInChildren<Image>();
                if (child.gameObject.name.Equals(item))
                {
                    quantifier++;
                }
            }
        }

        return quantifier == items.Length;
    }

    public bool Contains(string item)
    {
        for (var i = 0; i < UIInventoryImages.transform.childCount; i++)
        {
            var child = UIInventoryImages.transform.GetChild(i).GetComponentInChildren<Image>();
            if (child.gameObject.name.Equals(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true only after removing every matching slot.
    /// </summary>
    public bool Use(string item)
    {
        if (Contains(item))
        {
            Remove(item);
            return true;
        }

        return false;
    }

    public void Remove(string item)
    {
        // Walks backwards because detaching shifts the later children down one index.
        for (var i = UIInventoryImages.transform.childCount - 1; i >= 0; i--)
        {
            var child = UIInventoryImages.transform.GetChild(i);
            var component = child.GetComponentInChildren<Image>();
            if (component.gameObject.name.Equals(item))
            {
                child.SetParent(null);
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Lists the live slots, for example "[2] Rose Food"; Output uses the same format but reads the
    /// saved string.
    /// </summary>
    public string Describe()
    {
        var items = NameItems();
        return $"[{items.Length}] " + string.Join(" ", items);
    }

    public static string Output()
    {
        var items = ReadItems();
        return $"[{items.Length}] " + string.Join(" ", items);
    }

    public int Count => UIInventoryImages.transform.childCount;
    
    public void Save(string keyPrefix = MainPrefsPrefix)
    {
        Save(NameItems(), keyPrefix);
    }

    public static void Save(string[] items, string keyPrefix = MainPrefsPrefix)
    {
        PlayerPrefs.SetString(keyPrefix + Key, Encode(items));
    }

    /// <summary>
    /// Names follow sibling order, and Add appends each new slot as the last sibling.
    /// </summary>
    private string[] NameItems()
    {
        string[] items = new string[UIInventoryImages.transform.childCount];
        for (var i = 0; i < UIInventoryImages.transform.childCount; i++)
        {
            var child = UIInventoryImages.transform.GetChild(i).GetComponentInChildren<Image>();
            items[i] = child.gameObject.name;
        }

        return items;
    }

    /// <summary>
    /// Always deletes the unprefixed entry, and also the prefixed one when a prefix is given.
    /// </summary>
    public static void Clear(string extraKeyPrefix = null)
    {
        PlayerPrefs.DeleteKey(Key);
        if (extraKeyPrefix != null)
        {
            PlayerPrefs.DeleteKey(extraKeyPrefix + Key);
        }
    }

    /// <summary>
    /// Copies the entry saved under keyPrefix into the unprefixed entry that ReadItems and Load
    /// use.
    /// </summary>
    public static void RestoreFrom(string keyPrefix)
    {
        PlayerPrefs.SetString(Key, PlayerPrefs.GetString(keyPrefix + Key));
    }
}
