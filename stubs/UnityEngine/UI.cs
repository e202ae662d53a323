// Stand-in for UnityEngine.UI (Unity engine, not available here): UI components that hold their values; the click command presses Buttons and Toggles.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color _color = new Color(1f, 1f, 1f, 1f);
        public virtual Color color { get => _color; set => _color = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string _text = "";
        // As in Unity, null is kept as "".
        public virtual string text { get => _text; set => _text = value ?? ""; }
    }

    public class Image : MaskableGraphic
    {
        Sprite _sprite;
        public Sprite sprite { get => _sprite; set => _sprite = value; }
    }

    public class Selectable : UIBehaviour
    {
        bool _interactable = true;
        Graphic _targetGraphic;

        public bool interactable { get => _interactable; set => _interactable = value; }

        // Unset, it is the object's own Graphic, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get {
                if ((object)_targetGraphic == null) _targetGraphic = GetComponent<Graphic>();
                return _targetGraphic;
            }
            set => _targetGraphic = value;
        }

        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }

        // A clone calls the same listeners, but adding to one button's list leaves the other's alone.
        internal override void OnCloned()
        {
            base.OnCloned();
            ButtonClickedEvent e = new ButtonClickedEvent();
            if (_onClick != null) e.CopyListenersFrom(_onClick);
            _onClick = e;
        }
    }

    public class Toggle : Selectable
    {
        bool _isOn;
        public bool isOn { get => _isOn; set => _isOn = value; }
    }

    public class Slider : Selectable { }
}
