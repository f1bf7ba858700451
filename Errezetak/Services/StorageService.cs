/*
 * Saves values as JSON files named after their keys, in one folder under the local application
 * data, and registers the class with the Xamarin.Forms DependencyService as IStorageService.
 * Reads, writes and deletes all map a key to a path in the same way. The async methods do the same
 * work synchronously and return tasks that are already complete.
 */
using Errezetak.Business;
using Errezetak.Services;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(StorageService))]
namespace Errezetak.Services
{
    /// <summary>
    /// Keeps each key as a JSON file in the app's folder under the local application data; a
    /// missing key reads as the type's default.
    /// </summary>
    public class StorageService : IStorageService
    {
        private static readonly string FOLDER = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Errezetak");

        private static string GetPath(string key)
        {
            // The key becomes the file name unchanged, so it must be text that is valid in a file
            // name; the key "config" maps to FOLDER/config.json.
            return Path.Combine(FOLDER, key + ".json");
        }

        public T ReadFile<T>(string key)
        {
            string path = GetPath(key);
            // An absent file gives default(T), which is null for reference types and 0 for
            // numbers, so callers cannot tell a missing key from a stored default.
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default(T);
        }

        public Task<T> ReadFileAsync<T>(string key)
        {
            return Task.FromResult(ReadFile<T>(key));
        }

        public void WriteFile<T>(string key, T data)
        {
            // File.WriteAllText does not create folders, so the folder is ensured before each
            // write; when it already exists, this call does nothing.
            Directory.CreateDirectory(FOLDER);
            File.WriteAllText(GetPath(key), JsonConvert.SerializeObject(data));
        }

        public Task WriteFileAsync<T>(string key, T data)
        {
            WriteFile(key, data);
            return Task.CompletedTask;
        }

        public bool DeleteFile(string key)
        {
            string path = GetPath(key);
            // A missing file is reported as false instead of throwing.
            if (!File.Exists(path)) return false;

            File.Delete(path);
            return true;
        }

        public Task<bool> DeleteFileAsync(string key)
        {
            return Task.FromResult(DeleteFile(key));
        }
    }
}
