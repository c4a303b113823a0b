/*
 * Keeps one process-wide map from names to objects, created on the first access to Instance. The
 * static helpers key entries by typeof(T).ToString(), the type's full name, so a lookup must use
 * the same T as the registration: an object registered as its concrete class is not found by a
 * lookup through its interface.
 */
using System.Collections.Generic;

namespace LorbeRel.Industry
{
    /// <summary>
    /// Ioc pattern singleton implementation.
    /// </summary>
    public class IocContainer : ProviderBase
    {
        private static IocContainer _instance;

        /// <summary>
        /// Singleton.
        /// </summary>
        public static IocContainer Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IocContainer();
                }
                return _instance;
            }
        }

        public Dictionary<string, object> _container;

        public IocContainer()
        {
            _container = new Dictionary<string, object>();
        }

        public override bool IsRegistered(string name)
        {
            return _container.ContainsKey(name);
        }

        /// <summary>
        /// An unknown name gives null rather than throwing.
        /// </summary>
        public override object Get(string name)
        {
            if (_container.ContainsKey(name))
            {
                return _container[name];
            }
            return null;
        }

        /// <summary>
        /// The key is the full type name, e.g. LorbeRel.Root.GameState for GameState.
        /// </summary>
        public static T GetStatic<T>()
        {
            return GetStatic<T>(typeof(T).ToString());
        }

        public static T GetStatic<T>(string name)
        {
            return Instance.Get<T>(name);
        }

        public static void Register<T>(T obj)
        {
            RegisterStatic<T>(typeof(T).ToString(), obj);
        }

        public static void RegisterStatic<T>(string name, T obj)
        {
            IocContainer instance = Instance;
            instance.Register<T>(name, obj);
        }

        /// <summary>
        /// A null object is ignored and leaves any earlier entry in place; registering an existing
        /// name replaces its object.
        /// </summary>
        public void Register<T>(string name, T obj)
        {
            if (obj == null)
            {
                return;
            }
            if (_container.ContainsKey(name))
            {
                _container[name] = obj;
            }
            else
            {
                _container.Add(name, obj);
            }
        }
    }
}
