using UnityEngine;

namespace resource
{
    public class PrefabBundle : SingleBundle
    {
        /// <summary>
        /// An instance of the bundle's main object.
        /// </summary>
        public Object Build()
        {
            return Object.Instantiate(item.MainObj);
        }
    }
}
