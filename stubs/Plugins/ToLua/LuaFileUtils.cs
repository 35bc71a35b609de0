// Stand-in for ToLua's LuaInterface.LuaFileUtils (ToLua not available here): where Lua files are read from.
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Finds a Lua file by module name ("a.b" or "a/b", with or without ".lua"): as "a/b.lua" or
    /// "a/b.lua.bytes" in the bundles added with AddSearchBundle.
    /// </summary>
    public class LuaFileUtils
    {
        private static LuaFileUtils instance;

        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LuaFileUtils();
                }
                return instance;
            }
            protected set
            {
                instance = value;
            }
        }

        /// <summary>Set by the app (true: Lua from bundles); here Lua always comes from the bundles.</summary>
        public bool beZip = false;

        protected Dictionary<string, AssetBundle> zipMap = new Dictionary<string, AssetBundle>();

        public void AddSearchBundle(string name, AssetBundle bundle)
        {
            zipMap[name] = bundle;
        }

        public AssetBundle RemoveSearchBundle(string name)
        {
            AssetBundle bundle;
            zipMap.Remove(name, out bundle);
            return bundle;
        }

        /// <summary>The file's bytes, or null when no bundle has it.</summary>
        public virtual byte[] ReadFile(string fileName)
        {
            string path = fileName.Replace('\\', '/');
            if (path.EndsWith(".lua"))
            {
                path = path.Substring(0, path.Length - 4);
            }
            path = path.Replace('.', '/');

            // The bundles match names without regard to case.
            string[] names = { path + ".lua", path + ".lua.bytes" };
            foreach (AssetBundle bundle in zipMap.Values)
            {
                if (bundle == null)
                {
                    continue;
                }
                foreach (string name in names)
                {
                    TextAsset text = bundle.LoadAsset<TextAsset>(name);
                    if (text != null)
                    {
                        return text.bytes;
                    }
                }
            }
            return null;
        }
    }
}
