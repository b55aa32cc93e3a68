using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace ContactQR.Model
{
    /// <summary>The app's settings, kept as JSON in the app's isolated storage.</summary>
    [DataContract]
    public class Settings
    {
        private const string FileName = "settings.json";
        private static Settings instance;

        [DataMember]
        public ApplicationSettings Application { get; set; } = new ApplicationSettings();

        public static Settings Instance
        {
            get { return instance ?? (instance = Load()); }
        }

        /// <summary>The saved settings, or the defaults when none are saved.</summary>
        public static Settings Load()
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(FileName))
            {
                return new Settings();
            }
            using Stream stream = store.OpenFile(FileName, FileMode.Open);
            return (Settings)new DataContractJsonSerializer(typeof(Settings)).ReadObject(stream);
        }

        public void Save()
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using Stream stream = store.CreateFile(FileName);
            new DataContractJsonSerializer(typeof(Settings)).WriteObject(stream, this);
        }
    }

    /// <summary>The QR code is a vCard when VCard is on, else a MeCard when MeCard is on, else none.</summary>
    [DataContract]
    public class ApplicationSettings
    {
        [DataMember]
        public bool VCard { get; set; } = true;

        [DataMember]
        public bool MeCard { get; set; }
    }
}
