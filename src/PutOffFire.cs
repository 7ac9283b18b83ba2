/*
 * Plays this object's AudioSource when a "Fire" item is successfully used from the inventory.
 */
using UnityEngine;

public class PutOffFire : MonoBehaviour
{
    private AudioSource _audioSource;

    void Start()
    {
        // Looked up once here; Now relies on an AudioSource being on this same object.
        _audioSource = GetComponent<AudioSource>();
    }

    public void Now()
    {
        // The sound plays only when Use reports success, so an empty inventory gives no feedback.
        if(Inventory.Instance.Use("Fire"))
        {
            _audioSource.Play();
        }
    }
}
