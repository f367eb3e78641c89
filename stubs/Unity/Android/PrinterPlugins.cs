// Stand-in for the Android receipt printer plugins (the Bluetooth one and the USB one) and the
// device they run on: AndroidJavaObject.Printers (not a Unity name) are the printers attached,
// by name and address. Each plugin object keeps the callback proxy it was handed and whether it
// is connected; what a print call sends is appended to prints.txt, a line per line of text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AndroidJavaObject
    {
        // The Bluetooth plugin's connection states, as its callback reports them.
        private const int StateDisconnected = 0;
        private const int StateConnected = 3;

        /// <summary>
        /// The printers attached to the device: name and address.
        /// </summary>
        public static readonly List<KeyValuePair<string, string>> Printers = new List<KeyValuePair<string, string>>();

        private AndroidJavaProxy callback;
        private bool connected;
        private object[] values;

        private static AndroidJavaObject Holding(string className, params object[] values) =>
            new AndroidJavaObject(className) { values = values };

        private object Answer(string method, object[] args)
        {
            switch (method)
            {
                case "getInstance":
                    return new AndroidJavaObject(className) { callback = (AndroidJavaProxy)args[2] };
                case "StartPrinter":
                    callback = (AndroidJavaProxy)args[0];
                    break;
                case "getPairedDevice":
                    return Holding("java.util.ArrayList", Printers.Select(p => (object)Holding("android.bluetooth.BluetoothDevice", p.Key, p.Value)).ToArray());
                case "toArray":
                    return values.Cast<AndroidJavaObject>().ToArray();
                case "getName":
                    return values[0];
                case "getAddress":
                    return values[1];
                case "connect":
                    connected = Printers.Any(p => p.Value == (string)args[0]);
                    callback?.Invoke("onState", new object[] { connected ? StateConnected : StateDisconnected });
                    break;
                case "GetListDevice":
                    // Each printer as the USB wrapper saves it: its name, '#' and its number.
                    if (Printers.Count == 0)
                    {
                        callback?.Invoke("OnNotFoundAnyUSBDevice", new object[0]);
                    }
                    else
                    {
                        callback?.Invoke("OnGetListUSBDeviceSuccess", new object[] { string.Concat(Printers.Select((p, i) => p.Key + "#" + (i + 1) + "$")) });
                    }
                    break;
                case "Connect":
                    int number = (int)args[0];
                    connected = number >= 1 && number <= Printers.Count;
                    if (connected)
                    {
                        // Product name, device ID, protocol, device name (its address), manufacturer.
                        var printer = Printers[number - 1];
                        callback?.Invoke("OnUSBConnected", new object[] { printer.Key + "+" + number + "+0+" + printer.Value + "+" + printer.Key + "+" });
                    }
                    else
                    {
                        callback?.Invoke("OnCanNotConnectUSBDevice", new object[0]);
                    }
                    break;
                case "Prepare":
                    return connected;
                case "printText":
                case "PrintText":
                case "printQRCode":
                    if (connected)
                    {
                        WinPrinting.WinPrint.Append(Convert.ToString(args[0]).Replace("\r", "").Split('\n'));
                    }
                    break;
            }
            return null;
        }
    }
}
