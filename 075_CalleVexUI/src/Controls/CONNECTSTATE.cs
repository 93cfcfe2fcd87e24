/*
 * Connection states in order: disconnected, pairing, connecting, connected.
 */
using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    public enum CONNECTSTATE { DISCONNECTED, PAIRING, CONNECTING, CONNECTED }
}
