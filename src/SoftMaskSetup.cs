/*
 * Makes sure this UI object has a SoftMask with its graphic hidden, and makes every child Image
 * maskable by it. Awake sets up the mask before Start adds the maskable parts.
 */
using UnityEngine;
using UnityEngine.UI;
using Coffee.UISoftMask;

public class SoftMaskSetup : MonoBehaviour
{

    SoftMask softMask;

    void Awake()
    {

        softMask = GetComponent<SoftMask>();

        if (softMask == null)

        {
            // The mask is added at runtime when the object does not already have one, so the
            // object works without one set up in the editor.
            softMask = gameObject.AddComponent<SoftMask>();
        }

        softMask.showMaskGraphic = false;

    }



    void Start()
    {


        foreach (var image in GetComponentsInChildren<Image>())
        {

            // The object's own Image is the mask shape and is left out of the maskable images.
            if (image.gameObject != gameObject)
            {
                image.gameObject.AddComponent<SoftMaskable>();
            }


        }
    }
}
