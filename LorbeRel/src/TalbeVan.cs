/*
 * Passes the object's ToString text to the ILogger from IocContainer.GetStatic.
 */
using LorbeRel.Industry;
using LorbeRel.Logging;

namespace LorbeRel
{
    public static class TalbeVan
    {
        public static void Log(object obj)
        {
            IocContainer.GetStatic<ILogger>().Log(obj.ToString());
        }
    }
}
