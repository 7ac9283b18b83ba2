// Stand-in for Coffee.UISoftMask's SoftMask and SoftMaskable: they mark the masked UI; nothing is drawn.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Coffee.UISoftMask
{
    public class SoftMask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class SoftMaskable : MonoBehaviour
    {
    }
}
