// Namespaces of third-party assets that the project's files import but use nothing from. C# knows a
// namespace from another assembly only through a type in it, so each holds one empty marker.
namespace UMU { public static class UMUNamespace { } }
namespace ZalderexMoreGames { public static class ZalderexMoreGamesNamespace { } }
namespace PaperPlaneTools { public static class PaperPlaneToolsNamespace { } }
namespace Assets.SimpleAndroidNotifications { public static class SimpleAndroidNotificationsNamespace { } }
