/*
 * Defines the error callback signature: a sender plus System.IO ErrorEventArgs, which carries the
 * exception.
 */
using System.IO;

namespace Telralix.Phone.Sharing
{
    public delegate void ErrorHandler(object sender, ErrorEventArgs e);
}
