/*
 * Saves UserData as JSON inside a small binary envelope at persistentDataPath/userData.dat. Load
 * skips the envelope and parses the string, and writes the current defaults if the file does not
 * exist. Save writes the file and raises SaveCompleted, QuietSave writes it without the event, and
 * Reset replaces the data with defaults and saves.
 */
using System;
using System.IO;
using UnityEngine;

namespace Game.Infrastructure.Services
{

    public class SaveLoadService
    {
        /// <summary>
        /// The leading slash is needed because the name is appended directly to persistentDataPath.
        /// </summary>
        private const string NameFile = "/userData.dat";

        // Layout of a single serialized string: stream header, string record, message end.
        private const int StreamHeaderSize = 17;
        private const byte StreamHeaderRecord = 0;
        private const byte StringRecord = 6;
        private const byte MessageEndRecord = 11;

        public UserData UserData { get; set; } = new UserData();
        public event Action SaveCompleted;

        public void Load()
        {
            var path = Application.persistentDataPath + NameFile;
            if (File.Exists(path))
            {
                using (FileStream file = File.Open(path, FileMode.Open))
                using (var reader = new BinaryReader(file))
                {
                    // Skips the 17-byte header that QuietSave writes: one record byte plus four
                    // Int32 values, so 1 + 4 × 4 = 17.
                    reader.ReadBytes(StreamHeaderSize);
                    // These two reads skip the string-record byte and its Int32 id. The trailing
                    // end byte is never read.
                    reader.ReadByte();
                    reader.ReadInt32();
                    // ReadString reads the length-prefixed form that BinaryWriter.Write(string)
                    // produces.
                    var data = reader.ReadString();
                    UserData = JsonUtility.FromJson<UserData>(data);
                }
            }
            else
            {
                // On the first run this creates the file from the default UserData without raising
                // SaveCompleted.
                QuietSave();
            }
        }

        public void Save()
        {
            QuietSave();
            SaveCompleted?.Invoke();
        }

        public void QuietSave()
        {
            string path = Application.persistentDataPath + NameFile;
            using (FileStream file = File.Create(path))
            using (var writer = new BinaryWriter(file))
            {
                var data = JsonUtility.ToJson(UserData);

                writer.Write(StreamHeaderRecord);
                writer.Write(1);
                writer.Write(-1);
                writer.Write(1);
                writer.Write(0);
                writer.Write(StringRecord);
                writer.Write(1);
                writer.Write(data);
                writer.Write(MessageEndRecord);
            }
        }

        public void Reset()
        {
            UserData = new UserData();
            Save();
        }
    }
}
