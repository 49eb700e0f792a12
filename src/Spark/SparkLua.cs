using System.Collections.Generic;

namespace Spark
{
    /// <summary>
    /// The Lua chunks by name, as the data parse thread hands them in.
    /// </summary>
    public static class SparkLua
    {
        static Dictionary<string, byte[]> _luas = new Dictionary<string, byte[]>();

        public static void AddLua(string name, byte[] bytes)
        {
            lock (_luas)
            {
                _luas[name] = bytes;
            }
        }
    }
}
