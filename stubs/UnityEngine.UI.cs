// Stand-in for Unity's UI package (namespace UnityEngine.UI): the controls the scripts use. A Text
// prints "name: text" when its text changes and a Button "name enabled" or "name greyed", as the
// player would see them change; a Slider, Toggle or InputField holds what the host sets.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        string shown = "";
        public Color color = Color.white;

        public string text
        {
            get { return shown; }
            set
            {
                if (value != shown) Engine.Show(gameObject.name + ": " + value);
                shown = value;
            }
        }
    }

    public class Button : Component
    {
        bool on = true;

        public bool interactable
        {
            get { return on; }
            set
            {
                if (value != on) Engine.Show(gameObject.name + (value ? " enabled" : " greyed"));
                on = value;
            }
        }
    }

    public class Image : Component { public Sprite sprite; }
    public class Slider : Component { public float value; }
    public class Toggle : Component { public bool isOn; }
    public class InputField : Component { public string text = ""; }
}
