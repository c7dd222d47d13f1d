/*
 * Declares calls into the native PrinterLibs.dll that enumerate COM, LPT, USB, printer and network
 * ports. All five use the cdecl convention and share one parameter shape: a buffer, its size in
 * bytes as cbBuf, and two integers passed by reference for the native side to fill. Callers must
 * size the buffer themselves and read the two counters back after the call.
 */
using System;
using System.Runtime.InteropServices;

namespace DallaTix
{
    public class PrinterLibs
    {
        [DllImport("PrinterLibs.dll", EntryPoint = "Port_EnumCom", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Port_EnumCom([In, Out] Byte[] pBuf, Int32 cbBuf, ref Int32 pcbNeeded, ref Int32 pcnReturned);

        [DllImport("PrinterLibs.dll", EntryPoint = "Port_EnumLpt", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Port_EnumLpt([In, Out] Byte[] pBuf, Int32 cbBuf, ref Int32 pcbNeeded, ref Int32 pcnReturned);

        /// <summary>
        /// Unlike the other four, the USB call takes a raw pointer, so the caller must supply
        /// unmanaged memory of at least cbBuf bytes and free it afterwards.
        /// </summary>
        [DllImport("PrinterLibs.dll", EntryPoint = "Port_EnumUSB", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Port_EnumUSB([In, Out] IntPtr pBuf, Int32 cbBuf, ref Int32 pcbNeeded, ref Int32 pcnReturned);

        [DllImport("PrinterLibs.dll", EntryPoint = "Port_EnumPrn", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Port_EnumPrn([In, Out] Byte[] pBuf, Int32 cbBuf, ref Int32 pcbNeeded, ref Int32 pcnReturned);

        [DllImport("PrinterLibs.dll", EntryPoint = "Port_EnumNet", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern void Port_EnumNet([In, Out] Byte[] pBuf, Int32 cbBuf, ref Int32 pcbNeeded, ref Int32 pcnReturned);
    }
}
