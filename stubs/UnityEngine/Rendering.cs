// Stand-in for Unity's cameras, renderers, text meshes, audio and inspector attributes: they keep the
// state the scripts set, for the example to show; nothing is drawn or played. Not the real engine.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first active object tagged MainCamera that has a Camera.
        public static Camera main
        {
            get
            {
                return Engine.LiveObjects.Where(g => g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
            }
        }

        public float orthographicSize { get; set; } = 5;

        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public Sprite sprite { get; set; }

        public int sortingOrder { get; set; }
    }

    public class LineRenderer : Behaviour
    {
        private Vector3[] positions = new Vector3[2];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        // Growing keeps the existing points.
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return positions[index];
        }

        // Sets as many points as both the array and positionCount have.
        public void SetPositions(Vector3[] points)
        {
            Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight,
    }

    public class TextMesh : Component
    {
        public string text { get; set; }

        public Color color { get; set; } = Color.white;

        public TextAnchor anchor { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is ignored here, unlike Unity, whose attribute keeps it in its header
        /// field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
    }
}
