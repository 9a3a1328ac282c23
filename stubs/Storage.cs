// Replacement for the Xbox 360 save device (Microsoft.Xna.Framework.Storage), which MonoGame
// does not have. There is one device, chosen without a dialog; a container is the real folder
// <LocalApplicationData>/<name> (XDG_DATA_HOME moves it) and its files are real files.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        static readonly StorageDevice device = new StorageDevice();

        public bool IsConnected
        {
            // Always true in this stub, whereas in XNA it becomes false once the device is
            // removed.
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            StorageResult result = new StorageResult(state, device);
            // The callback runs on the caller's thread before this returns, with the single shared
            // device and no selector. In XNA the callback comes later, once selection completes.
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((StorageResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);

            StorageResult result = new StorageResult(state, new StorageContainer(folder));
            if (callback != null)
                callback(result);
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((StorageResult)result).Value;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public void Dispose()
        {
        }
    }

    // an operation that has completed by the time it is handed out
    sealed class StorageResult : IAsyncResult
    {
        readonly object state;
        readonly ManualResetEvent waitHandle = new ManualResetEvent(true);
        public readonly object Value;

        public StorageResult(object state, object value)
        {
            this.state = state;
            Value = value;
        }

        public object AsyncState { get { return state; } }
        public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}
