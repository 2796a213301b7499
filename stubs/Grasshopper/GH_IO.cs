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
        void SetBoolean(string itemName, bool itemValue);
    }

    public interface GH_IReader
    {
        string GetString(string itemName);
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
        public void SetBoolean(string itemName, bool itemValue) { items[itemName] = itemValue; }

        public string GetString(string itemName) { return (string)items[itemName]; }
        public bool GetBoolean(string itemName) { return (bool)items[itemName]; }
        public bool ItemExists(string itemName) { return items.ContainsKey(itemName); }
    }
}
