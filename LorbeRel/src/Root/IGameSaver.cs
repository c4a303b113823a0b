/*
 * Contract for saving game data and loading it back as an untyped object.
 */
namespace LorbeRel.Root
{
    public interface IGameSaver
    {
        void Save();
        object Load();
        
    }
}
