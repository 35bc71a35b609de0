// Stand-in for Unity's UnityEngine.UI.Selectable, SpriteState and Button (engine not available here): state and click events, nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }

        public Sprite pressedSprite { get; set; }

        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public SpriteState spriteState { get; set; }
    }

    /// <summary>The host clicks a button by calling OnPointerClick, as the event system would.</summary>
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>Calls onClick when the button is active and enabled.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }
}
