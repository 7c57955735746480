// Stand-in for the Firebase Realtime Database (Firebase.Database): each path's raw JSON is kept as a local file
// in the folder FIREBASE_STANDIN_DIR names, else in a folder under the system's temp folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.Database {
    public class FirebaseDatabase {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference GetReference(string path) => new DatabaseReference(path);
    }

    public class DatabaseReference {
        readonly string _file;

        internal DatabaseReference(string path) {
            string dir = Environment.GetEnvironmentVariable("FIREBASE_STANDIN_DIR");
            if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "firebase-standin");
            Directory.CreateDirectory(dir);
            _file = Path.Combine(dir, path.Replace('/', '_') + ".json");
        }

        public Task SetRawJsonValueAsync(string json) {
            File.WriteAllText(_file, json);
            return Task.CompletedTask;
        }

        public Task<DataSnapshot> GetValueAsync() {
            return Task.FromResult(new DataSnapshot(File.Exists(_file) ? File.ReadAllText(_file) : null));
        }
    }

    public class DataSnapshot {
        readonly string _json;

        internal DataSnapshot(string json) {
            _json = json;
        }

        public bool Exists => _json != null;
        public string GetRawJsonValue() => _json;
    }
}
