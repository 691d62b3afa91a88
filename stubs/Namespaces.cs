// Stands in for UnityEngine.UI (imported by game files, no type used) and UnityEngine.iOS (DeviceGeneration).
namespace UnityEngine.UI
{
	internal static class NamespacePlaceholder { }
}

namespace UnityEngine.iOS
{
	public enum DeviceGeneration { Unknown = 0 }
}
