// Stand-in for the Unity engine: game objects hold components and children, and frames run only
// through Engine.Step. It draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Il2CppInterop.Runtime.InteropTypes;

namespace UnityEngine
{
    // Unity's names and numbers for the keys held here.
    public enum KeyCode
    {
        None = 0, I = 105, M = 109, O = 111, F8 = 289,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);

        public override string ToString() => $"({x}, {y})";
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Time
    {
        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        // The keys pressed in this frame: each goes down at its start and is held through it.
        internal static KeyCode[] pressed = { };

        public static bool GetKey(KeyCode key) => Array.IndexOf(pressed, key) >= 0;
        public static bool GetKeyDown(KeyCode key) => GetKey(key);
    }

    public static class Engine
    {
        internal static readonly List<MonoBehaviour> live = new();

        /// <summary>One frame: the clock moves on by seconds, the keys go down, and every live
        /// MonoBehaviour on an active object gets its Update called, as Unity does.</summary>
        public static void Step(float seconds, params KeyCode[] keys)
        {
            Time.unscaledTime += seconds;
            Input.pressed = keys;
            foreach (var behaviour in live.ToArray())
            {
                if (!behaviour.gameObject.activeInHierarchy) continue;
                var update = behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                update?.Invoke(behaviour, null);
            }
            Input.pressed = new KeyCode[] { };
        }

        /// <summary>Ends every component made so far; the clock keeps its time.</summary>
        public static void Reset() => live.Clear();
    }

    public class Object : Il2CppObjectBase
    {
        public Object() { }
        public Object(IntPtr pointer) : base(pointer) { }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new();
        private readonly List<GameObject> children = new();

        public bool activeInHierarchy { get; set; } = true;

        public GameObject(GameObject parent = null) => parent?.children.Add(this);

        public T AddComponent<T>() where T : Component
        {
            // Components injected from IL2CPP, such as the plugin's, have only a pointer constructor.
            var type = typeof(T);
            var component = (T)(type.GetConstructor(Type.EmptyTypes) != null
                ? Activator.CreateInstance(type)
                : Activator.CreateInstance(type, IntPtr.Zero));
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour) Engine.live.Add(behaviour);
            return component;
        }

        internal IEnumerable<T> InChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<T>();
            return components.OfType<T>().Concat(children.SelectMany(c => c.InChildren<T>(includeInactive)));
        }
    }

    public class Component : Object
    {
        public Component() { }
        public Component(IntPtr pointer) : base(pointer) { }

        public GameObject gameObject { get; internal set; }

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.InChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.InChildren<T>(includeInactive).ToArray();
    }

    public class MonoBehaviour : Component
    {
        public MonoBehaviour() { }
        public MonoBehaviour(IntPtr pointer) : base(pointer) { }
    }
}
