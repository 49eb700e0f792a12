// Stand-in for the SLua binding: the attribute that marks classes for Lua and a Lua table that
// holds values by string key.
using System;
using System.Collections.Generic;

namespace SLua
{
    public class CustomLuaClassAttribute : Attribute
    {
    }

    public class LuaTable
    {
        Dictionary<string, object> _values = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                object v;
                _values.TryGetValue(key, out v);
                return v;
            }
            set { _values[key] = value; }
        }
    }
}
