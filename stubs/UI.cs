// Stand-in for Unity's UnityEngine.UI: graphics record their colour, text and fade; buttons select
// themselves and hold their onClick event. Nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;

        // Stand-in only: the alpha CrossFadeAlpha fades the rendering to (its canvas renderer's,
        // not color's), recorded at once.
        public float TargetAlpha { get; private set; } = 1f;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            TargetAlpha = alpha;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        // Unity takes these from the sprite's size; here the host sets them.
        public float preferredWidth { get; set; }

        public float preferredHeight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public void Select()
        {
            EventSystem.current?.SetSelectedGameObject(gameObject);
        }

        // Unity shows the selected state (a tint or sprite swap); nothing is drawn here.
        public virtual void OnSelect(BaseEventData eventData)
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}
