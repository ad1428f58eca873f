// Stand-in for namespaces that src only names in `using` lines and uses nothing from:
// DG.Tweening (DOTween), MiniJSON, SimpleJSON, SimpleJson (simple-json), AOT (Unity/Mono).
// A `using` of a namespace with no type fails, so each holds one placeholder type.
namespace DG.Tweening
{
	internal static class DOTweenPlaceholder
	{
	}
}

namespace MiniJSON
{
	internal static class MiniJSONPlaceholder
	{
	}
}

namespace SimpleJSON
{
	internal static class SimpleJSONPlaceholder
	{
	}
}

namespace SimpleJson
{
	internal static class SimpleJsonPlaceholder
	{
	}
}

namespace AOT
{
	internal static class AOTPlaceholder
	{
	}
}
