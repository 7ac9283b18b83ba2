/*
 * Spawns copies of a prefab one at a time, at random intervals, as children of this object. Each
 * copy gets a random position inside the configured X/Y rectangle and a random uniform X/Y scale.
 * Update drives the spawning by counting ObjectCount down and scheduling the next spawn time.
 */
using UnityEngine;

public class RandomObjectSpawner : MonoBehaviour
{
    public GameObject PrefabToBeSpawned;
    public int ObjectCount = 20;
    public float MinimumX;
    public float MinimumY;
    public float MaximumX;
    public float MaximumY;
    public float MaximumScale = 1;
    public float MinimumScale = 1;
    public float MaximumInterval = 1f;
    public float MinimumInterval;

    /// <summary>
    /// Starts below any Time.time value, so the first object spawns on the very first Update.
    /// </summary>
    private float _timeToActivateNext = -1;

    void Start()
    {
        
    }

    void Update()
    {
        // Runs while the count is 0 or more, so ObjectCount + 1 objects are spawned: a value of 20
        // gives 21 objects, and -1 gives none.
        if (ObjectCount > -1 && Time.time >= _timeToActivateNext)
        {
            CreateNew();
            ObjectCount--;
            _timeToActivateNext = Time.time + Random.Range(MinimumInterval, MaximumInterval);
        }
    }

    private void CreateNew()
    {
        float x = Random.Range(MinimumX, MaximumX);
        float y = Random.Range(MinimumY, MaximumY);

        float scale = Random.Range(MinimumScale, MaximumScale);

        var go = Instantiate(
            PrefabToBeSpawned,
            new Vector3(x, y),
            Quaternion.identity,
            transform
        );
        // Only X and Y are scaled; Z keeps the prefab's own value.
        go.transform.localScale = new Vector3(scale, scale);
    }
}
