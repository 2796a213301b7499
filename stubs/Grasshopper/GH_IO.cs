// Stand-in for the host's GH_IO library (Grasshopper's serialisation): a chunk of named values
// that components and goo write to and read back.
using System.Collections.Generic;
using GH_IO.Serialization;

namespace GH_IO
{
    public interface GH_ISerializable
    {
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }
}

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        void SetString(string itemName, string itemValue);
        void SetInt32(string itemName, int itemValue);
        void SetDouble(string itemName, double itemValue);
        void SetBoolean(string itemName, bool itemValue);
    }

    public interface GH_IReader
    {
        string GetString(string itemName);
        int GetInt32(string itemName);
        double GetDouble(string itemName);
        bool GetBoolean(string itemName);
        bool ItemExists(string itemName);
    }

    public class GH_LooseChunk : GH_IWriter, GH_IReader
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public GH_LooseChunk(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public void SetString(string itemName, string itemValue) { items[itemName] = itemValue; }
        public void SetInt32(string itemName, int itemValue) { items[itemName] = itemValue; }
        public void SetDouble(string itemName, double itemValue) { items[itemName] = itemValue; }
        public void SetBoolean(string itemName, bool itemValue) { items[itemName] = itemValue; }

        public string GetString(string itemName) { return (string)items[itemName]; }
        public int GetInt32(string itemName) { return (int)items[itemName]; }
        public double GetDouble(string itemName) { return (double)items[itemName]; }
        public bool GetBoolean(string itemName) { return (bool)items[itemName]; }
        public bool ItemExists(string itemName) { return items.ContainsKey(itemName); }
    }
}
