// Stand-in for the mshtml interop assembly (the document interfaces of the Windows HTML renderer that
// WebBrowser.Document hands out). Only the members IphoneRepairCheckView calls. The interfaces are COM
// dispatch interfaces: on Windows the renderer's document answers them by name; here nothing renders.
using System.Collections;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport, Guid("3050F485-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLDocument3
    {
        IHTMLElementCollection getElementsByTagName(string v);
    }

    [ComImport, Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElementCollection : IEnumerable
    {
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }
}
