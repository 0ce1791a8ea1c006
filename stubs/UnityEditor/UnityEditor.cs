// Stands in for UnityEditor, the editor-only API: src only imports the namespace.
// An empty namespace is not kept in an assembly, so it holds one internal marker type.
namespace UnityEditor { internal static class NamespaceMarker { } }
