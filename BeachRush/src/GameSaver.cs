/*
 * Writes the registered player's values and level statistics to a JSON file and reads them back
 * into a new Player. A path given to the constructor wins; otherwise the file sits in a .beachrush
 * folder of the user's profile. Program hands a GameSaver to the bootstrap, and its Options are
 * also used to read the game's data files.
 */
using System;
using System.IO;
using System.Text.Json;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Root;

namespace BeachRush
{
    /// <summary>
    /// Saves the player to a JSON file: the amount and scope of each value, and the level
    /// statistics.
    /// </summary>
    public class GameSaver : IGameSaver
    {
        public static readonly string DefaultPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".beachrush", "save.json");

        /// <summary>
        /// IncludeFields makes System.Text.Json write and read public fields as well as properties.
        /// </summary>
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions() { IncludeFields = true };

        public string FilePath { get; private set; }

        public GameSaver(string filePath = null)
        {
            FilePath = filePath ?? DefaultPath;
        }

        public void Save()
        {
            IPlayer player = IocContainer.GetStatic<IPlayer>();
            // GetFullPath comes first because a bare file name has an empty directory part, which
            // CreateDirectory rejects; creating the folder here lets the very first save succeed.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(new SaveFile() { Values = player.Values, LevelStats = player.LevelStats }, Options));
        }

        /// <summary>
        /// Null while there is no file yet.
        /// </summary>
        public object Load()
        {
            if (!File.Exists(FilePath))
                return null;
            SaveFile save = JsonSerializer.Deserialize<SaveFile>(File.ReadAllText(FilePath), Options);
            return new Player() { Values = save.Values, LevelStats = save.LevelStats };
        }

        private class SaveFile
        {
            public ValuesContainer Values { get; set; }
            public LevelStatistics LevelStats { get; set; }
        }
    }
}
