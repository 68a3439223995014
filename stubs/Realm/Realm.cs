// Stand-in for Realm (not served here): a store of objects in one JSON file, written from this app's callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Schema;

namespace Realms
{
    /// <summary>
    /// All instances share one store, kept in default.realm.json under the app data folder
    /// (MELDABEX_APP_DATA, else LocalApplicationData/Meldabex). The file is loaded on the first
    /// GetInstance (and again when that folder changes) and written after each Write. Changes
    /// (Add, Remove, RemoveAll) go inside Write; an exception in Write throws the changes away.
    /// </summary>
    public class Realm
    {
        private const string FileName = "default.realm.json";

        private static readonly object _lock = new object();
        private static readonly ConcurrentDictionary<Type, PropertyInfo> _primaryKeys = new ConcurrentDictionary<Type, PropertyInfo>();

        private static string _loadedFrom;
        // Objects of the types asked for so far, by type; the file's other entries stay as JSON.
        private static Dictionary<Type, List<RealmObject>> _objects;
        private static Dictionary<string, JArray> _unread;
        private static int _writeDepth;

        private Realm()
        {
        }

        public static Realm GetInstance()
        {
            lock (_lock)
            {
                var path = FilePath;
                if (_objects == null || _loadedFrom != path)
                    Load(path);
            }
            return new Realm();
        }

        /// <summary>
        /// A snapshot of the stored objects of type T.
        /// </summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            lock (_lock)
            {
                return ObjectsOf(typeof(T)).Cast<T>().ToList().AsQueryable();
            }
        }

        public T Find<T>(string primaryKey) where T : RealmObject
        {
            lock (_lock)
            {
                var key = PrimaryKeyOf(typeof(T));
                return ObjectsOf(typeof(T)).Cast<T>().FirstOrDefault(o => Equals(key.GetValue(o), primaryKey));
            }
        }

        public T Find<T>(long primaryKey) where T : RealmObject
        {
            lock (_lock)
            {
                var key = PrimaryKeyOf(typeof(T));
                return ObjectsOf(typeof(T)).Cast<T>().FirstOrDefault(o => key.GetValue(o) is object value && Convert.ToInt64(value) == primaryKey);
            }
        }

        /// <summary>
        /// Runs the changes as one transaction and saves the file after it.
        /// </summary>
        public void Write(Action action)
        {
            lock (_lock)
            {
                _writeDepth++;
                try
                {
                    action();
                }
                catch
                {
                    _writeDepth--;
                    // Rolled back: the next GetInstance reads the file as last saved.
                    _objects = null;
                    throw;
                }
                _writeDepth--;
                if (_writeDepth == 0)
                    Save();
            }
        }

        /// <summary>
        /// Stores obj. An object of the same type with the same primary key is replaced when update
        /// is true, and makes Add throw when it is false.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            lock (_lock)
            {
                CheckInWrite();
                var objects = ObjectsOf(obj.GetType());
                var key = PrimaryKeyOf(obj.GetType());
                if (key != null)
                {
                    var keyValue = key.GetValue(obj);
                    var index = objects.FindIndex(o => Equals(key.GetValue(o), keyValue));
                    if (index >= 0)
                    {
                        if (!update)
                            throw new InvalidOperationException($"An object of type {obj.GetType().Name} with primary key '{keyValue}' is already stored.");
                        objects[index] = obj;
                        return obj;
                    }
                }
                if (!objects.Contains(obj))
                    objects.Add(obj);
                return obj;
            }
        }

        /// <summary>
        /// Removes obj, or the stored object of its type with the same primary key.
        /// </summary>
        public void Remove(RealmObject obj)
        {
            lock (_lock)
            {
                CheckInWrite();
                var objects = ObjectsOf(obj.GetType());
                var key = PrimaryKeyOf(obj.GetType());
                if (key == null)
                    objects.Remove(obj);
                else
                {
                    var keyValue = key.GetValue(obj);
                    objects.RemoveAll(o => Equals(key.GetValue(o), keyValue));
                }
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            lock (_lock)
            {
                CheckInWrite();
                ObjectsOf(typeof(T)).Clear();
            }
        }

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("MELDABEX_APP_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Meldabex");
                return Path.Combine(folder, FileName);
            }
        }

        private static void CheckInWrite()
        {
            if (_writeDepth == 0)
                throw new InvalidOperationException("Changes to a Realm must be made inside Write.");
        }

        private static PropertyInfo PrimaryKeyOf(Type type)
        {
            return _primaryKeys.GetOrAdd(type, t => t.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true)));
        }

        private static void Load(string path)
        {
            _objects = new Dictionary<Type, List<RealmObject>>();
            _unread = new Dictionary<string, JArray>();
            _loadedFrom = path;

            if (File.Exists(path))
            {
                var root = JsonConvert.DeserializeObject<JObject>(File.ReadAllText(path), new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                if (root != null)
                {
                    foreach (var property in root.Properties())
                        _unread[property.Name] = (JArray)property.Value;
                }
            }

            Type[] defaultTypes;
            lock (RealmSchema.DefaultTypes)
            {
                defaultTypes = RealmSchema.DefaultTypes.ToArray();
            }
            foreach (var type in defaultTypes)
                ObjectsOf(type);
        }

        private static List<RealmObject> ObjectsOf(Type type)
        {
            if (_objects == null || _loadedFrom != FilePath)
                Load(FilePath);

            if (!_objects.TryGetValue(type, out var objects))
            {
                objects = new List<RealmObject>();
                if (_unread.TryGetValue(type.FullName, out var array))
                {
                    objects.AddRange(array.Select(item => (RealmObject)item.ToObject(type)));
                    _unread.Remove(type.FullName);
                }
                _objects[type] = objects;
            }
            return objects;
        }

        private static void Save()
        {
            var root = new JObject();
            foreach (var pair in _unread)
                root[pair.Key] = pair.Value;
            foreach (var pair in _objects)
                root[pair.Key.FullName] = new JArray(pair.Value.Select(o => JToken.FromObject(o)));

            Directory.CreateDirectory(Path.GetDirectoryName(_loadedFrom));
            File.WriteAllText(_loadedFrom, root.ToString(Formatting.Indented));
        }
    }
}
