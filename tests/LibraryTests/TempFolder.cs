using System;
using System.IO;

namespace LibraryTests
{
    /// <summary>
    /// Gives each test a fresh temporary folder as its working directory.
    /// </summary>
    public abstract class TempFolder : IDisposable
    {
        private readonly string _previous = Environment.CurrentDirectory;
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected TempFolder()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        // The folder stays: Mono's file dialogs open in the folder used last and fail when it is gone.
        public void Dispose()
        {
            Environment.CurrentDirectory = _previous;
        }
    }
}
