// Stand-in for the serial driver's receive notification: Mono's SerialPort on Linux never
// raises DataReceived. After SerialPort.Open, a watcher thread raises it whenever bytes wait.
// A pseudo-terminal also keeps what the device sent while the port was closed; a real port
// receives nothing then, so Open starts with an empty receive buffer.
using System;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using HarmonyLib;

namespace MonoHost
{
    public static class SerialPortPatch
    {
        private static readonly MethodInfo onDataReceived = typeof(SerialPort).GetMethod("OnDataReceived",
            BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);

        private static readonly object charsArrived = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
            BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);

        private static readonly ConditionalWeakTable<SerialPort, object> watchers = new ConditionalWeakTable<SerialPort, object>();

        private static bool enabled;

        public static void Enable()
        {
            if (enabled)
            {
                return;
            }
            enabled = true;
            new Harmony("elvinex.monohost.serialport").Patch(typeof(SerialPort).GetMethod("Open"),
                postfix: new HarmonyMethod(typeof(SerialPortPatch).GetMethod(nameof(Opened), BindingFlags.Static | BindingFlags.NonPublic)));
        }

        private static void Opened(SerialPort __instance)
        {
            SerialPort port = __instance;
            port.DiscardInBuffer();
            object watcher = new object();
            watchers.Remove(port);
            watchers.Add(port, watcher);
            new Thread(() =>
            {
                while (port.IsOpen && watchers.TryGetValue(port, out object current) && current == watcher)
                {
                    int waiting;
                    try
                    {
                        waiting = port.BytesToRead;
                    }
                    catch (Exception)
                    {
                        return; // the line is gone
                    }
                    try
                    {
                        if (waiting > 0)
                        {
                            onDataReceived.Invoke(port, new[] { charsArrived });
                        }
                    }
                    catch (TargetInvocationException ex)
                    {
                        Console.WriteLine("SerialPort DataReceived: " + ex.InnerException);
                    }
                    Thread.Sleep(10);
                }
            }) { IsBackground = true, Name = "DataReceived " + port.PortName }.Start();
        }
    }
}
