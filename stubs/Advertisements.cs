// A plain stand-in for the Unity engine's ad service, which cannot run here: Type_Shot imports
// this namespace and calls nothing in it.
namespace UnityEngine.Advertisements;

public static class Advertisement
{
}
