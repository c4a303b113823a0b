/*
 * Value keys for entities. All holds only Health, so Entity.Initialize seeds just that key, at
 * zero.
 */
namespace LorbeRel.Entity
{
    public static class EntityStrings
    {
        public const string Health = "Health";
        public const string Time = "Time";
        public const string EntityStateMachine = "EntityStateMachine";
        static string[] GetAllStrings()
        {
            return new[]{
                Health
                };
        }
        public static string[] All = GetAllStrings();
    }
}
