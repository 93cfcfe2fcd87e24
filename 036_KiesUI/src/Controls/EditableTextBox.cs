using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Kies.Locale;

namespace Kies.UI.Controls
{
}
