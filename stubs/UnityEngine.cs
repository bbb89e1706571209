// Stand-in for the Unity engine's objects, components and attributes, written from what the game's
// scripts, the example and the tests call. No rendering, sound, real physics or editor: Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        static bool Gone(Object o) => o is null || o.destroyed;

        /// <summary>
        /// As in the engine, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.Destroy(obj);
        public static GameObject Instantiate(GameObject original) => Engine.Instantiate(original);

        /// <summary>
        /// Only components of active objects are searched, so asking for GameObject gives null
        /// here, unlike Unity, which finds GameObjects as well.
        /// </summary>
        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        /// <summary>
        /// Inactive objects are passed over.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            Engine.ActiveChanged(this, wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Adds what [RequireComponent] names first; on an active object the new component wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in required.types)
                    if (!components.Any(t.IsInstanceOfType)) AddComponent(t);
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy) Engine.Wake(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray()) Engine.Send(c, methodName, value);
        }

        /// <summary>
        /// A name with slashes is matched whole against object names here, unlike Unity, which
        /// reads it as a path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal bool awake, started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => on && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Nothing is returned here, unlike Unity, which hands back a Coroutine that StopCoroutine
        /// can take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// The object is only constructed here, unlike Unity, which also calls its Awake and
        /// OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        internal float largestScale => Math.Max(Math.Abs(lossyScale.x), Math.Max(Math.Abs(lossyScale.y), Math.Abs(lossyScale.z)));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position), scale = parent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        /// <summary>
        /// When worldPositionStays is true, only position and rotation are restored and localScale
        /// is kept as is, unlike Unity, which also keeps the world scale.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }
    }

    /// <summary>
    /// Every collider is a sphere around its transform's world position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.TryGetComponent(out Rigidbody body)) return body;
                return null;
            }
        }

        internal virtual float reach => 0;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float reach => radius * transform.largestScale;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Scale is not applied and there is no height here, unlike Unity's capsule, which spans
        /// its height and grows with the transform.
        /// </summary>
        internal override float reach => radius;
    }

    /// <summary>
    /// Moves its transform; the ground is the plane y = 0.
    /// </summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        internal override float reach => radius;

        /// <summary>
        /// The move is never cut short by other colliders, only clamped at y = 0, unlike Unity,
        /// which stops the controller at what it hits.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0;
            if (isGrounded) p.y = 0;
            transform.position = p;
            Engine.ControllerHits(this, motion);
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public Vector3 moveDirection { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// Impulse, for a body of mass 1, changes the velocity at once.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    /// <summary>
    /// There is no sound device: a source keeps its settings, whether it plays, and the last one-shot clip.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1, pitch = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// The time is ignored here, unlike Unity, which starts the clip at that dspTime.
        /// </summary>
        public void PlayScheduled(double time) => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
        /// <summary>
        /// volumeScale is ignored here.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
    }

    public class AudioClip : Object { }

    public static class AudioSettings
    {
        public static double dspTime => Engine.now;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static bool isPlaying => true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public enum HideFlags { None, HideAndDontSave = 61 }
    public enum ForceMode { Impulse = 1 }
    public enum FindObjectsSortMode { None }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class ExecuteAlways : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) => this.types = types;
    }
}
