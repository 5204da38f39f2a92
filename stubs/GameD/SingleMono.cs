// Replacement for the maker's GameD framework (not its code): singletons, configs and the game manager base.
using System;
using UnityEngine;

namespace GameD
{
    public enum SingleMode
    {
        /// <summary>A second instance is destroyed and the first kept.</summary>
        KeepFirst,
        /// <summary>A second instance destroys the first and takes its place.</summary>
        Replace_Old2New,
    }

    public class SingleMono<T> : MonoBehaviour where T : SingleMono<T>
    {
        static T instance;

        /// <summary>Found in the scene even while its object is still hidden.</summary>
        public static T Instance => instance == null || instance.destroyed ? instance = Engine.Find<T>() : instance;

        public virtual SingleMode singleMode => SingleMode.KeepFirst;

        protected virtual void Awake()
        {
            var old = Instance;
            if (old != this)
            {
                if (singleMode == SingleMode.KeepFirst)
                {
                    Destroy(gameObject);
                    return;
                }
                Destroy(old.gameObject);
            }
            instance = (T)this;
        }
    }

    public class SingletonConfigInResource<T> where T : SingletonConfigInResource<T>
    {
        static T instance;

        /// <summary>Loaded once from Resources by the type's name.</summary>
        public static T Instance => instance ??= Resources.Load<T>(typeof(T).Name);
    }

    public class GameManagerBase<T> : SingleMono<T> where T : GameManagerBase<T>
    {
        public enum RunMode { Development, Release }

        public RunMode runMode;
        public string channel;
    }

    /// <summary>An inspector marker; nothing more here.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ArrayExAttribute : Attribute { }
}
