// Stand-in for a Xamarin.Forms platform head (Android), which cannot run here: it creates the app
// on one main thread, sends Appearing to each page it shows, prints the shown page as text and
// takes typed commands on standard input:
//   tab N, search WORDS, search, tap N, fav, back, show, quit
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Errezetak.Host
{
    static class Program
    {
        private static MainThread _mainThread;
        private static Page _shown;

        static int Main()
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            _mainThread = new MainThread();
            System.Threading.SynchronizationContext.SetSynchronizationContext(_mainThread);
            Device.PlatformServices = new PlatformServices(_mainThread);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            _mainThread.AfterWork = SendAppearing;

            try
            {
                _mainThread.Post(_ => new App(), null);
                _mainThread.RunUntilIdle();
                Screen.Print(Shown());

                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0) continue;
                    if (line == "quit") break;

                    Console.WriteLine("> " + line);
                    string error = null;
                    _mainThread.Post(async _ => error = await Commands.Run(Shown(), line), null);
                    _mainThread.RunUntilIdle();
                    if (error != null)
                        Console.WriteLine("? " + error);
                    Screen.Print(Shown());
                }
                // The app may still be saving what it did not await.
                _mainThread.RunUntilIdle(TimeSpan.FromMilliseconds(500));
                return 0;
            }
            catch (Exception e)
            {
                while (e.InnerException != null) e = e.InnerException;
                Console.WriteLine("crash: " + e.GetType().Name + ": " + e.Message);
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        /// <summary>
        /// The page on top: the last modal page, else the application's main page.
        /// </summary>
        public static Page Shown()
        {
            var main = Application.Current?.MainPage;
            return main?.Navigation.ModalStack.LastOrDefault() ?? main;
        }

        static void SendAppearing()
        {
            var shown = Shown();
            if (shown != null && shown != _shown)
            {
                _shown = shown;
                shown.SendAppearing();
            }
        }
    }
}
