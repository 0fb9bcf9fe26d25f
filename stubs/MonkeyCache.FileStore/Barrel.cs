// Stand-in for MonkeyCache.FileStore: a key/value cache kept as JSON files in a folder, each entry with its expiry.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        public static Barrel Current { get; } = new Barrel();

        readonly string folder;
        readonly object gate = new object();

        /// <summary>
        /// This stub picks its cache folder without any application id, unlike MonkeyCache, whose
        /// Barrel throws unless Barrel.ApplicationId is set first and keeps its files in a folder
        /// named after that id.
        /// </summary>
        Barrel()
        {
            var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(root))
                root = Path.GetTempPath();
            folder = Path.Combine(root, "MonkeyCache");
        }

        class Entry
        {
            public DateTime ExpiresUtc { get; set; }
            public string Contents { get; set; }
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry
            {
                ExpiresUtc = DateTime.UtcNow.Add(expireIn),
                Contents = JsonConvert.SerializeObject(data),
            };
            lock (gate)
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
            }
        }

        /// <summary>
        /// Returns the stored data, expired or not (IsExpired tells which), or default when the
        /// key is unknown.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default : JsonConvert.DeserializeObject<T>(entry.Contents);
        }

        /// <summary>
        /// An unknown key counts as expired.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || entry.ExpiresUtc <= DateTime.UtcNow;
        }

        public void Empty(params string[] key)
        {
            lock (gate)
            {
                foreach (var k in key)
                {
                    var path = PathOf(k);
                    if (File.Exists(path))
                        File.Delete(path);
                }
            }
        }

        Entry Read(string key)
        {
            lock (gate)
            {
                var path = PathOf(key);
                return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
            }
        }

        string PathOf(string key)
        {
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                return Path.Combine(folder, BitConverter.ToString(hash).Replace("-", "") + ".json");
            }
        }
    }
}
