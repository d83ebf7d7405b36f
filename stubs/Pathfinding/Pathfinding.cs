// Stand-in for the Pathfinding namespaces (with RVO and Util): the game only imports them.
namespace Pathfinding { internal static class Imported { } }
namespace Pathfinding.RVO { internal static class Imported { } }
namespace Pathfinding.Util { internal static class Imported { } }
