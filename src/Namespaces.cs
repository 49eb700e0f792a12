// Namespaces that the scripts name in a using but of which nothing is called: the Lua binding's
// and the engine's ads.
namespace LuaInterface
{
}

namespace UnityEngine.Advertisements
{
}
