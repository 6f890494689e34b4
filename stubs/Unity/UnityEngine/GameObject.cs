// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene with a
// Transform and components. A GameObject made for a script's field stands in for a prefab:
// GetComponent<T>() on it (or on a clone of it) that finds no T adds one, as the prefab would hold it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        readonly RectTransform ownTransform;
        bool isActive = true;
        internal bool keptOnLoad;
        internal bool standsForPrefab;

        public GameObject(string name)
        {
            this.name = name;
            // Each GameObject here gets a RectTransform, whereas Unity's constructor adds a plain
            // Transform.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public bool activeSelf
        {
            get { return isActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parent;
                return isActive && !destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (isActive == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            isActive = value;
            if (wasActive != activeInHierarchy)
            {
                EngineLoop.ActiveChanged(this, value);
            }
        }

        internal void SetActiveQuiet(bool value)
        {
            isActive = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)EngineLoop.AddComponent(this, typeof(T), false);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && c.IsAlive)
                {
                    return found;
                }
            }
            return AddedByPrefab<T>();
        }

        public T GetComponentInChildren<T>()
        {
            T found = FindInChildren<T>(this);
            return found != null ? found : AddedByPrefab<T>();
        }

        static T FindInChildren<T>(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return default(T);
            }
            foreach (Component c in go.components)
            {
                if (c is T found && c.IsAlive)
                {
                    return found;
                }
            }
            foreach (Transform child in go.ownTransform.children)
            {
                T found = FindInChildren<T>(child.gameObject);
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        T AddedByPrefab<T>()
        {
            Type type = typeof(T);
            if (!standsForPrefab || destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                return default(T);
            }
            return (T)(object)EngineLoop.AddComponent(this, type, true);
        }

        /// <summary>Finds an active GameObject of the loaded scene by name.</summary>
        public static GameObject Find(string name)
        {
            // Compares the whole name only; Unity's Find also takes a path with '/' between parent
            // and child names.
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
