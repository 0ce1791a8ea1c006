// Stands in for the ArabicSupport library: src only imports its namespace.
namespace ArabicSupport { internal static class NamespaceMarker { } }
