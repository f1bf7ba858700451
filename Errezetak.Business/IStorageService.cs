/*
 * Key-based persistence of typed values: read, write and delete, each in an awaitable and a
 * blocking form.
 */
using System.Threading.Tasks;

namespace Errezetak.Business {
    public interface IStorageService {

        Task<T> ReadFileAsync<T>(string key);

        T ReadFile<T>(string key);

        Task WriteFileAsync<T>(string key, T data);

        void WriteFile<T>(string key, T data);

        /// <summary>
        /// Returns whether a delete took place.
        /// </summary>
        Task<bool> DeleteFileAsync(string key);

        bool DeleteFile(string key);
    }
}
