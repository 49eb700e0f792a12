using UnityEngine;

namespace resource
{
    /// <summary>
    /// A UI bundle, file "ui/&lt;name&gt;.ab".
    /// </summary>
    public class UIBundle2 : SingleBundle
    {
        protected override string GetRelPathname(string name)
        {
            return "ui/" + name + ".ab";
        }

        /// <summary>
        /// An instance of the bundle's object of that name.
        /// </summary>
        public GameObject BuildByName(string name)
        {
            return (GameObject)Object.Instantiate(item.Bundle.LoadAsset(name));
        }
    }
}
