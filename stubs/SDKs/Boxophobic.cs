// Stand-in for the Boxophobic editor package: CharacterBehavior.cs only names its namespaces, and a
// namespace exists in an assembly only through a type, so each holds one empty internal class.
namespace Boxophobic { internal static class NamespaceMarker { } }
namespace Boxophobic.StyledGUI { internal static class NamespaceMarker { } }
