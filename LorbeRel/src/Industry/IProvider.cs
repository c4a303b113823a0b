/*
 * Contract for fetching registered objects by type, by name, or by both.
 */
using System;

namespace LorbeRel.Industry
{
    public interface IProvider
    {
        bool IsRegistered(string name);
        T Get<T>();

        T Get<T>(string name);
        
        Object Get(string name);
    }
}
