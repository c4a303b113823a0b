/*
 * Holds long-valued properties grouped by target name. They are filled either from a string
 * through Deserialize or from a ready dictionary, whose reference is stored as given.
 */
using System;
using System.Collections.Generic;

namespace LorbeRel.Industry
{
    /// <summary>
    /// Properties provider with data for in-game targets.
    /// </summary>
    public partial class PropertiesProvider
    {
        public virtual Dictionary<string, Dictionary<string, long>> Properties { get; set; }

        public PropertiesProvider()
        {
            Properties = new Dictionary<string, Dictionary<string, long>>();
        }

        public void Initialize(string props)
        {
            Initialize(Deserialize(props));
        }

        public void Initialize(Dictionary<string, Dictionary<string, long>> props)
        {
            Properties = props;
        }

        /// <summary>
        /// A null name throws. A name absent from Properties throws KeyNotFoundException from the
        /// dictionary indexer. Only a missing property under a known name falls back to
        /// defaultValue.
        /// </summary>
        public long GetProperty(string name, string property, long defaultValue = 0)
        {
            if (name == null)
            {
                throw new Exception(name + " not found in properties.");
            }
            if (Properties[name].ContainsKey(property))
            {
                return Properties[name][property];
            }
            return defaultValue;
        }
    }
}
