// Stand-in for DOTween (DG.Tweening): only the namespace, for the project's using lines; no member of it is
// called. (A namespace exists in an assembly only through a type, hence the one internal marker.)
namespace DG.Tweening { internal static class Namespace { } }
