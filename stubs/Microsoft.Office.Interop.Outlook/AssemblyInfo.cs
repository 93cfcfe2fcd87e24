// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): the Redemption stand-in
// creates and opens this store's items, as the real Redemption reaches Outlook's MAPI store.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Interop.Redemption")]
