using UnityEngine;

namespace RYCommonAPI
{
    /// <summary>
    /// A manager component made on first use of Instance, on its own object, and initialised once through InitManager.
    /// </summary>
    public abstract class STEAutoSingletonManager<T> : MonoBehaviour where T : STEAutoSingletonManager<T>
    {
        private static T mInstance;

        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject managerObject = new GameObject(typeof(T).Name);
                    mInstance = managerObject.AddComponent<T>();
                    mInstance.InitManager();
                }
                return mInstance;
            }
        }

        public virtual void InitManager()
        {
        }

        protected virtual void OnDestroy()
        {
            if (mInstance == this)
            {
                mInstance = null;
            }
        }
    }
}
