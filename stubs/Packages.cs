// Stand-in for the Unity engine's scene manager and for its packages (AI navigation, UI, Input System,
// Cinemachine), written from what the game's scripts, the example and the tests call. No path finding:
// the walkable surface is the ground plane, and agents walk straight.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// The host's scene builders; a builder's place in the list is its build index.
        /// </summary>
        public static List<Action> buildSettings = new List<Action>();

        static int active = -1, pending = -1;

        public static int sceneCountInBuildSettings => buildSettings.Count;
        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>
        /// Takes effect before the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < buildSettings.Count) pending = sceneBuildIndex;
            else Debug.LogError($"Scene with build index {sceneBuildIndex} is not in the build settings.");
        }

        /// <summary>
        /// Destroys every object of the scene in play and builds the scene asked for.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending < 0) return;
            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(root);
            active = pending;
            pending = -1;
            buildSettings[active]();
        }
    }
}

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// The nearest point of the ground plane, found when it lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination { get; private set; }

        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Walk(float deltaTime)
        {
            if (!hasPath || isStopped) return;
            Vector3 toGo = destination - transform.position;
            if (toGo.magnitude <= speed * deltaTime)
            {
                transform.position = destination;
                hasPath = false;
            }
            else transform.position += toGo.normalized * (speed * deltaTime);
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public enum Key { A, D, E, S, W, LeftShift }

    /// <summary>
    /// The keyboard, whose keys the host presses and releases between frames.
    /// </summary>
    public static class Keyboard
    {
        static readonly HashSet<Key> down = new HashSet<Key>(), pressed = new HashSet<Key>();
        static HashSet<Key> pressedThisFrame = new HashSet<Key>();

        public static void Press(Key key)
        {
            if (down.Add(key)) pressed.Add(key);
        }

        public static void Release(Key key) => down.Remove(key);

        internal static bool IsDown(Key key) => down.Contains(key);
        internal static bool WentDown(Key key) => pressedThisFrame.Contains(key);

        internal static void NextFrame()
        {
            pressedThisFrame = new HashSet<Key>(pressed);
            pressed.Clear();
        }
    }

    public class InputActionMap
    {
        internal bool enabled;

        public InputActionMap(string name) { }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
    }

    /// <summary>
    /// A button bound to one key, or a 2D vector composite of four; it reads nothing while its map is disabled.
    /// </summary>
    public class InputAction
    {
        internal InputActionMap map;
        internal Key? key;
        internal readonly Dictionary<string, Key> parts = new Dictionary<string, Key>(StringComparer.OrdinalIgnoreCase);

        internal static Key Path(string binding) => Enum.Parse<Key>(binding.Substring(binding.IndexOf('/') + 1), true);

        float Part(string name) => parts.TryGetValue(name, out Key k) && Keyboard.IsDown(k) ? 1 : 0;

        public bool IsPressed() => map.enabled && key is Key k && Keyboard.IsDown(k);
        public bool WasPressedThisFrame() => map.enabled && key is Key k && Keyboard.WentDown(k);

        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (!map.enabled) return default;
            object value = parts.Count > 0 ? (object)new Vector2(Part("right") - Part("left"), Part("up") - Part("down")).normalized : IsPressed() ? 1f : 0f;
            return (TValue)value;
        }
    }

    public static class InputActionSetupExtensions
    {
        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = default, string binding = null) =>
            new InputAction { map = map, key = binding == null ? null : InputAction.Path(binding) };

        public static CompositeSyntax AddCompositeBinding(this InputAction action, string composite) => new CompositeSyntax(action);

        public struct CompositeSyntax
        {
            readonly InputAction action;

            internal CompositeSyntax(InputAction action) => this.action = action;

            public CompositeSyntax With(string name, string binding)
            {
                action.parts[name] = InputAction.Path(binding);
                return this;
            }
        }
    }
}

namespace UnityEngine.InputSystem.EnhancedTouch
{
    internal class Imported { }
}

namespace UnityEngine.Rendering
{
    internal class Imported { }
}

namespace Cinemachine
{
    public class CinemachineBrain : UnityEngine.Behaviour { }

    public class CinemachineVirtualCamera : UnityEngine.Behaviour
    {
        public int Priority = 10;
    }
}
