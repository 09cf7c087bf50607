// Stand-in for Unity's UI: graphics, texts, images, canvas scaling, shadows, dropdowns and canvas
// groups keep the state the scripts set, for the example to show; nothing is drawn. Not the real engine.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class Shadow : Behaviour
    {
        public Vector2 effectDistance { get; set; } = new Vector2(1, -1);
    }

    public class Dropdown : Behaviour
    {
        private int current;

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        // Raises onValueChanged only when the value changes.
        public int value
        {
            get
            {
                return current;
            }
            set
            {
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void ClearOptions()
        {
            options.Clear();
        }

        public void AddOptions(List<string> texts)
        {
            texts.ForEach(t => options.Add(new OptionData(t)));
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1;
    }
}

namespace UnityEngine.EventSystems
{
    // Placeholder: the scripts import this namespace but use nothing from it.
    internal static class EventSystemsPlaceholder
    {
    }
}
