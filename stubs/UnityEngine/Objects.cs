// Stand-in for the Unity 4 engine, not the engine: the object model (objects, game objects,
// components, transforms, behaviours) with only the members that the game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool mbDestroyed;
        private string mStrName;

        public virtual string name { get { return mStrName; } set { mStrName = value; } }

        /// <summary>A destroyed object tests false, as in the engine.</summary>
        public static implicit operator bool(Object pObject) { return pObject != null && !pObject.mbDestroyed; }

        public static Object Instantiate(Object pOriginal) { return Engine.Instantiate(pOriginal, null); }

        public static Object Instantiate(Object pOriginal, Vector3 pv3Position, Quaternion pRotation)
        {
            return Engine.Instantiate(pOriginal, pv3Position);
        }

        public static void Destroy(Object pObject) { Engine.Destroy(pObject, 0f); }

        public static void Destroy(Object pObject, float pfDelay) { Engine.Destroy(pObject, pfDelay); }

        /// <summary>The newest live object of the scene that carries a T.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            for (int i = Engine.Objects.Count - 1; i >= 0; i--)
            {
                T oFound = Engine.Objects[i].GetComponent<T>();
                if (oFound && Engine.Objects[i].activeInHierarchy) return oFound;
            }
            return null;
        }

        internal Object CloneMembers() { return (Object)MemberwiseClone(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mbActive = true;
        public string tag;

        public GameObject(string pStrName)
        {
            name = pStrName;
            AddComponent<Transform>();
            Engine.mObjects.Add(this);
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public bool activeSelf { get { return mbActive; } }

        public bool activeInHierarchy
        {
            get { return mbActive && !mbDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool pbActive) { mbActive = pbActive; }

        public T GetComponent<T>()
        {
            foreach (Component oComponent in mComponents)
            {
                if (oComponent is T) return (T)(object)oComponent;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T oComponent = new T();
            oComponent.mGameObject = this;
            mComponents.Add(oComponent);
            if (oComponent is MonoBehaviour && activeInHierarchy) Engine.Awake((MonoBehaviour)(object)oComponent);
            return oComponent;
        }

        /// <summary>The newest active object of the scene with that name.</summary>
        public static GameObject Find(string pStrName)
        {
            for (int i = Engine.Objects.Count - 1; i >= 0; i--)
            {
                if (Engine.Objects[i].name == pStrName && Engine.Objects[i].activeInHierarchy) return Engine.Objects[i];
            }
            return null;
        }

        /// <summary>Calls the method of that name, private ones too, on each of the object's behaviours.</summary>
        public void SendMessage(string pStrMethodName, object pValue = null)
        {
            foreach (Component oComponent in mComponents.ToArray())
            {
                if (oComponent is MonoBehaviour) Engine.Call((MonoBehaviour)oComponent, pStrMethodName, pValue);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public Renderer renderer { get { return mGameObject.renderer; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

        /// <summary>The T of this object and of its active children, depth first.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform pTransform, List<T> pFound)
        {
            if (!pTransform.gameObject.activeInHierarchy) return;
            foreach (Component oComponent in pTransform.gameObject.mComponents)
            {
                if (oComponent is T) pFound.Add((T)(object)oComponent);
            }
            foreach (Transform oChild in pTransform.mChildren) Collect(oChild, pFound);
        }
    }

    public sealed class Transform : Component
    {
        internal List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        /// <summary>Kept in world space; a parent's move does not carry its children.</summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null) mParent.mChildren.Remove(this);
                mParent = value;
                if (value != null) value.mChildren.Add(this);
            }
        }

        /// <summary>The direct child of that name.</summary>
        public Transform Find(string pStrName)
        {
            return mChildren.Find(oChild => oChild.name == pStrName);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool mbStarted;

        /// <summary>Calls the named method of this behaviour pfTime seconds later, unless it is destroyed by then.</summary>
        public void Invoke(string pStrMethodName, float pfTime) { Engine.AddTimer(this, pStrMethodName, pfTime); }

        public static void print(object pMessage) { Debug.Log(pMessage); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
