// Stand-in for the EasyStorage library and Microsoft.Xna.Framework.Storage, which MonoGame does not
// have. One save device, chosen without a dialog as on a PC; a container is a folder under the
// user's local application data folder, and files are read and written there for real.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.Storage
{
}

namespace EasyStorage
{
    public enum SaveDeviceEventResponse
    {
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
        public PlayerIndex PlayerToPrompt { get; set; }
    }

    public class FileActionCompletedEventArgs : EventArgs
    {
        public FileActionCompletedEventArgs(Exception error)
        {
            Error = error;
        }

        /// <summary>
        /// What went wrong, or null.
        /// </summary>
        public Exception Error { get; private set; }
    }

    public delegate void LoadCompletedEventHandler(object sender, FileActionCompletedEventArgs e);

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }

        event LoadCompletedEventHandler LoadCompleted;

        void LoadAsync(string containerName, string fileName, Action<Stream> loadAction);

        void SaveAsync(string containerName, string fileName, Action<Stream> saveAction);
    }

    /// <summary>
    /// The one save device, shared by every player. Loads and saves finish before they return.
    /// </summary>
    public class SharedSaveDevice : GameComponent, IAsyncSaveDevice
    {
        public SharedSaveDevice()
            : base(null)
        {
        }

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event LoadCompletedEventHandler LoadCompleted;

        public bool IsReady { get; private set; }

        /// <summary>
        /// There is only one device, so it is selected without asking.
        /// </summary>
        public void PromptForDevice()
        {
            IsReady = true;

            if (DeviceSelected != null)
                DeviceSelected(this, EventArgs.Empty);
        }

        private static string getPath(string containerName, string fileName)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), containerName, fileName);
        }

        /// <summary>
        /// Hands the file's stream to loadAction, then raises LoadCompleted with the error, if any,
        /// such as a file that does not exist yet.
        /// </summary>
        public void LoadAsync(string containerName, string fileName, Action<Stream> loadAction)
        {
            Exception error = null;

            try
            {
                using (FileStream stream = File.OpenRead(getPath(containerName, fileName)))
                {
                    loadAction(stream);
                }
            }
            catch (Exception e)
            {
                error = e;
            }

            if (LoadCompleted != null)
                LoadCompleted(this, new FileActionCompletedEventArgs(error));
        }

        public void SaveAsync(string containerName, string fileName, Action<Stream> saveAction)
        {
            string path = getPath(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            using (FileStream stream = File.Create(path))
            {
                saveAction(stream);
            }
        }
    }
}
