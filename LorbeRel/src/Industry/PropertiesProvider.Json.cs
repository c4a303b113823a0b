using System.Collections.Generic;
using System.Text.Json;

namespace LorbeRel.Industry
{
    /// <summary>
    /// Reads the properties from JSON of the form {name: {property: number}}.
    /// </summary>
    public partial class PropertiesProvider
    {
        private static Dictionary<string, Dictionary<string, long>> Deserialize(string props)
        {
            return JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, long>>>(props);
        }
    }
}
