using System;
using LorbeRel.Grip;

namespace LorbeRel.Industry
{
    /// <summary>
    /// Base for a Provider. Generically provides for a specific IDependee<T>. 
    /// </summary>
    public abstract class ProviderBase : IProvider
    {
        /// <summary>
        /// Whether the type this provider provides for is registered on it.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public abstract bool IsRegistered(string name);
        
        public virtual T Get<T>()
        {
            // The type's full name is used as the key, which matches what Factory.Register(Type)
            // stores.
            return Get<T>(typeof (T).ToString());
        }

        public virtual T Get<T>(string name)
        {
            Object obj = Get(name);

            // A null result turns into default(T) instead of failing the cast.
            if (obj == null) return default(T);

            return (T) obj;
        }

        public virtual Object Get(string name)
        {
            // This base version returns a new plain object, so a typed Get with any T other than
            // object fails on the cast.
            return new Object();
        }
    }

}
