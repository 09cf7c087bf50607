// Stand-in for Unity's object model: objects, components, transforms and script messages.
// Not the real engine: plain C# objects that the example builds into scenes (see Engine.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // References inside the copied tree point at the copies, as Unity does.
            foreach (Component component in map.Values.OfType<Component>())
            {
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    // Every instance field is remapped, private and non-serialized ones too; Unity
                    // remaps only the fields it serializes.
                    foreach (var field in type.GetFields(Engine.AnyInstance))
                    {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(component, mapped);
                        }
                    }
                }
            }
            Engine.Awaken(copy, false);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                // The copy is shallow, so a list or UnityEvent field is the same object in the
                // original and the clone; Unity's Instantiate gives the clone its own copy of
                // serialized data.
                var clone = (Component)component.MemberwiseClone();
                clone.go = copy;
                clone.awakened = clone.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed, at once; a component passed here stays, while Unity
            // removes components too and destroys at the end of the frame.
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, false);
                go.DestroyTree();
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }
    }

    public sealed class GameObject : Object
    {
        // Every live object, in creation order.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private string sceneName;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            tag = "Untagged";
            sceneName = SceneManager.building ?? SceneManager.activeScene;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            all.Add(this);
        }

        public Transform transform { get; }

        public string tag { get; set; }

        // Stub-only: the scene of the object's root; null makes a prefab that gets no calls.
        public string scene
        {
            get { return transform.root.gameObject.sceneName; }
            set { sceneName = value; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            // Deactivating calls no OnDisable on the components, unlike Unity.
            if (value)
            {
                Engine.Awaken(this, true);
            }
        }

        internal void SetActiveRaw(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.go = this;
            // Unity's serializer leaves no string, list or event field of a script null.
            foreach (var field in typeof(T).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) == null && (type == typeof(string) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || typeof(Events.UnityEvent).IsAssignableFrom(type)))
                {
                    field.SetValue(component, type == typeof(string) ? "" : Activator.CreateInstance(type));
                }
            }
            components.Add(component);
            Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Self first, then the children depth first, inactive ones included.
        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are included, whereas Unity's GetComponentsInChildren&lt;T&gt;()
        /// leaves them out unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        // Calls the named method, private too, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in components.ToList())
            {
                // A component without the method is skipped silently; Unity's default
                // RequireReceiver option logs an error when no component has it.
                Engine.Invoke(component, methodName, value);
            }
        }

        public static GameObject FindWithTag(string tag)
        {
            // An unknown tag gives null here; Unity throws for a tag that is not defined.
            return Engine.LiveObjects.FirstOrDefault(g => g.tag == tag);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            // No OnDisable or OnDestroy is called on the destroyed components, unlike Unity.
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            all.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awakened;
        internal bool started;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go?.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return go.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing it calls neither OnEnable nor OnDisable, whereas Unity calls them when a script
        /// is enabled or disabled.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public static void print(object message)
        {
            Engine.Report(message?.ToString());
        }
    }

    public class ScriptableObject : Object
    {
    }

    // Position, rotation and scale, local to the parent; the world values go through the parents.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // Paths such as "Line1/Value1" go down by child names; inactive children are found too.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current?.children.FirstOrDefault(c => c.name == part);
            }
            return current;
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
        }
    }
}
