// Stand-in for Stimulsoft Reports (stubs/Stimulsoft), not the vendor's library. The report classes import these
// namespaces without using anything from them; a namespace exists for the compiler only if a type is in it, so each
// holds one internal marker.
namespace Stimulsoft.Base.Drawing { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Dictionary { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Print { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.CrossTab { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Chart { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Dialogs { internal static class NamespaceMarker { } }
namespace Stimulsoft.Report.Design { internal static class NamespaceMarker { } }
