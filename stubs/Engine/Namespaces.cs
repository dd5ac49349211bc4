// Stand-ins for namespaces the scripts import but take nothing from: Firebase.Analytics,
// UMM_Analytics, DiasGames.AvatarToolkit and UnityEngine.Assertions. Each holds one internal marker
// so that the namespace exists.
namespace Firebase.Analytics { internal static class Marker { } }
namespace UMM_Analytics { internal static class Marker { } }
namespace DiasGames.AvatarToolkit { internal static class Marker { } }
namespace UnityEngine.Assertions { internal static class Marker { } }
