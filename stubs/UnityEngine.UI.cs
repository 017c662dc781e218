// Stand-in for Unity UI (UnityEngine.UI): only the namespace, for the project's using lines; no member of it is
// called. (A namespace exists in an assembly only through a type, hence the one internal marker.)
namespace UnityEngine.UI { internal static class Namespace { } }
