// Stand-in for Acr.UserDialogs, which the registry does not serve: the loading dialog and the
// alerts print one line each to standard output.
using System;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IProgressDialog : IDisposable
    {
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public IProgressDialog Loading(string title = null)
        {
            Console.WriteLine("[loading] " + title);
            return new ProgressDialog();
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Console.WriteLine("[alert] " + message);
            return Task.CompletedTask;
        }

        class ProgressDialog : IProgressDialog
        {
            public void Dispose()
            {
                Console.WriteLine("[loading closed]");
            }
        }
    }
}
