// Stand-in for Unity's UnityEngine.Analytics and UnityEngine.SocialPlatforms namespaces: the game only imports them.
namespace UnityEngine.Analytics
{
	internal static class Placeholder { }
}

namespace UnityEngine.SocialPlatforms
{
	internal static class Placeholder { }
}

namespace UnityEngine.SocialPlatforms.Impl
{
	internal static class Placeholder { }
}
