using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LorbeRel.Industry
{
    /// <summary>
    /// Produces instances of registered items.
    /// </summary>
    public class Factory : ProviderBase
    {
        /// <summary>
        /// All registered objects and their produce name.
        /// </summary>
        public Dictionary<string, Type> Registered { get; set; }

        /// <summary>
        /// Constructs a Factory.
        /// </summary>
        public Factory()
        {
            Registered = new Dictionary<string, Type>();
        }

        /// <summary>
        /// Register a new type with a simple template value, e.g. Register<Tile>(); Register a Tile type.
        /// </summary>
        /// <typeparam name="T">The type to register</typeparam>
        public void Register<T>()
        {
            Register(typeof(T));
        }

        /// <summary>
        /// Register a new type with a template value and supplied name.
        /// </summary>
        /// <typeparam name="T">The type to register</typeparam>
        /// <param name="name">The name.</param>
        public void Register<T>(string name)
        {
            Register(name, typeof(T));
        }

        /// <summary>
        /// Register a new type to produce with default string.
        /// </summary>
        /// <param name="t">The type.</param>
        public void Register(Type t)
        {
            // The key is the full type name. Registering the same type twice throws, because
            // Dictionary.Add rejects duplicate keys.
            Registered.Add(t.ToString(), t);
        }

        /// <summary>
        /// Register a new type to produce with given string.
        /// </summary>
        /// <param name="name">The name under wich to produce type t.</param>
        /// <param name="t">The type to produce.</param>
        public void Register(string name, Type t)
        {
            Registered.Add(name, t);
        }

        /// <summary>
        /// Gets a registered type from the factory.
        /// </summary>
        /// <typeparam name="T">The type that should be fetched.</typeparam>
        /// <param name="name">The name the type is registered under.</param>
        /// <returns>Throws an exception if no type was found.</returns>
        public override T Get<T>(string name)
        {
            // Unlike the base version there is no null check. A null result cast to a value type
            // throws.
            return (T) Get(name);
        }

        /// <summary>
        /// Get a registered item.
        /// </summary>
        /// <returns>The item if found, otherwise an exception will be thrown.</returns>
        public override Object Get(string name)
        {
            if (Registered.ContainsKey(name))
            {
                // The executing assembly is searched first. Only when it cannot create the type
                // are the assemblies in Assemblies tried, in order.
                var obj = Assembly.GetExecutingAssembly().CreateInstance(Registered[name].ToString());
                if (obj == null)
                {
                    // This list is static and shared by every factory.
                    foreach (var ass in Assemblies)
                    {
                        // The first assembly that succeeds wins. If none can create the type, null
                        // is returned.
                        if(obj == null) obj = ass.CreateInstance(Registered[name].ToString());
                    }
                }
                return obj;
            }
            else
            {
                // An unregistered name throws instead of returning null.
                throw new Exception(string.Format("{0} not found in factory.", name));
            }
        }

        public override bool IsRegistered(string name)
        {
            return Registered.ContainsKey(name);
        }

        /// <summary>
        /// Add assemblies here so types defined outside the executing assembly can be created.
        /// </summary>
        public static List<Assembly> Assemblies = new List<Assembly>();
    }
}
