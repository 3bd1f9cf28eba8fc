// Replacement for the NCMB client (NCMBObject, NCMBFile, NCMBException): the backend is a folder,
// NCMB_DATA or stubs/ncmb beside the build, holding classes/<class>/<objectId>.json for a record's
// fields and files/<name> for a file's bytes. Replies come on the next engine step, as an
// asynchronous answer would; a missing record or file, or no network, gives an NCMBException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using NCMB.Internal;
using UnityEngine;

namespace NCMB
{
    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    public class NCMBObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public string ClassName { get; private set; }
        public string ObjectId { get; set; }

        public NCMBObject(string className) { ClassName = className; }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public void FetchAsync(NCMBCallback callback)
        {
            NCMBStore.Connect(ConnectType.GET, Path.Combine("classes", ClassName, ObjectId + ".json"), (HttpClientCallback)((status, body, error) =>
            {
                if (error == null)
                {
                    foreach (JsonProperty p in JsonDocument.Parse(body).RootElement.EnumerateObject())
                    {
                        // Non-string values are kept as their JSON text here, whereas the NCMB
                        // client parses them into numbers, booleans, lists and dictionaries.
                        fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.ToString();
                    }
                }
                callback?.Invoke(error);
            }));
        }
    }

    public class NCMBFile
    {
        public string FileName { get; private set; }

        public NCMBFile(string fileName) { FileName = fileName; }

        public void FetchAsync(NCMBGetFileCallback callback)
        {
            NCMBStore.Connect(ConnectType.GET, Path.Combine("files", FileName), (HttpClientFileDataCallback)((status, data, error) =>
            {
                callback?.Invoke(error == null ? data : null, error);
            }));
        }
    }
}

namespace NCMB.Internal
{
    internal static class NCMBStore
    {
        static string Root
        {
            get { return Environment.GetEnvironmentVariable("NCMB_DATA") ?? Path.Combine(AppContext.BaseDirectory, "stubs", "ncmb"); }
        }

        static NCMBException Check(string path, out string full)
        {
            full = Path.Combine(Root, path);
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return new NCMBException("E100001 The network is not reachable.");
            }
            return File.Exists(full) ? null : new NCMBException("E404001 No data available: " + path);
        }

        internal static void Connect(ConnectType type, string path, HttpClientCallback callback)
        {
            NCMBException error = Check(path, out string full);
            string body = error == null ? File.ReadAllText(full) : null;
            Engine.Post(() => callback(error == null ? 200 : 404, body, error));
        }

        internal static void Connect(ConnectType type, string path, HttpClientFileDataCallback callback)
        {
            NCMBException error = Check(path, out string full);
            byte[] data = error == null ? File.ReadAllBytes(full) : null;
            Engine.Post(() => callback(error == null ? 200 : 404, data, error));
        }
    }
}
