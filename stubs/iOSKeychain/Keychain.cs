// Stand-in for FSG.iOSKeychain: the device keychain, kept as keychain.json in the cloud folder
// (GAME_CLOUD_PATH); a missing key reads as "".
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        static string FilePath { get { return Path.Combine(Application.cloudPath, "keychain.json"); } }

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }

        public static string GetValue(string key) { return Load().TryGetValue(key, out string value) ? value : ""; }

        public static void SetValue(string key, string value)
        {
            var values = Load();
            values[key] = value;
            Directory.CreateDirectory(Application.cloudPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
    }
}
