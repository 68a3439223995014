/*
 * Four unsigned 32-bit words, A to D, kept in declaration order.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct ABCDStruct
{
    public uint A;
    public uint B;
    public uint C;
    public uint D;
}
