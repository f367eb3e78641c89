/*
 * Bridges C# to a Java printer object through Unity's Android interop so the game can list paired
 * devices, connect, and print tickets, receipts and reports. Init reads the saved communication
 * mode and obtains the Java instance with a PrinterCallback that forwards state, error and event
 * codes to C# delegates. Every connect and print call goes through the lazily created
 * MAndroidJavaObject property, and each print method returns silently while the shared IsConnected
 * flag is false. SavePrinterAddress and Destroy release the Java instance and clear its field, so
 * Init must run again to reattach the callback.
 */
using Static;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.Print
{
    /// <summary>
    /// Holds one Java printer handle per component, shared by all methods; only SavePrinterAddress
    /// and Destroy set it back to null.
    /// </summary>
    public class AndroidPrintWrapper : MonoBehaviour
    {

        /// <summary>
        /// Backing field for MAndroidJavaObject; null means the next Init call will request a fresh
        /// instance with callbacks.
        /// </summary>
        private AndroidJavaObject _mAndroidJavaObject;

        public void Init(Action<int> actionOnState,
                                        Action<int> actionOnError,
                                        Action<PrinterEvent> actionOnEvent)
        {
            // The stored mode string picks the transport: "2" selects USB and "0" selects
            // Bluetooth. Any other value, or a missing key, leaves CommunicationMode as it already
            // was.
            if (ZPlayerPrefs.HasKey(Static_FixedVariable.key_PrinterMode))
            {
                var _commMode = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterMode);
                if (_commMode == "2")
                {
                    Static_PrinterVariable.CommunicationMode = Static_PrinterVariable.PrinterCommunicationMode.USB;
                }
                if (_commMode == "0")
                {
                    Static_PrinterVariable.CommunicationMode = Static_PrinterVariable.PrinterCommunicationMode.Bluetooth;
                }
            }

            // The Java side receives the current activity, the mode as an int and the callback
            // proxy.
            var UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivty = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            // Only the first Init after a release requests a new instance. Reading
            // MAndroidJavaObject here builds a bare Java object when the field is empty. The
            // static getInstance call on its class then returns the configured instance, which
            // replaces it in the field.
            if (_mAndroidJavaObject == null)
            {
                _mAndroidJavaObject = MAndroidJavaObject.CallStatic<AndroidJavaObject>("getInstance",
                                                                                        currentActivty,
                                                                                        (int)Static_PrinterVariable.CommunicationMode,
                                                                                        new PrinterCallback(actionOnState, actionOnError, actionOnEvent));
            }
        }

        /// <summary>
        /// Returns paired devices keyed by address, with the device name as the value. A null list
        /// or array yields an empty dictionary. So does any exception, including the one Add throws
        /// when two devices report the same address.
        /// </summary>
        public Dictionary<string, string> PrinterList()
        {
            try
            {

                AndroidJavaObject list = MAndroidJavaObject.Call<AndroidJavaObject>("getPairedDevice");

                if (list == null) return new Dictionary<string, string>();

                // The Java collection is converted to an array so each device object can be
                // queried with getName and getAddress.
                AndroidJavaObject[] arr = list.Call<AndroidJavaObject[]>("toArray");
                if (arr == null) return new Dictionary<string, string>();

                Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

                foreach (AndroidJavaObject item in arr)
                {
                    var name = item.Call<string>("getName");
                    var address = item.Call<string>("getAddress");

                    keyValuePairs.Add(address, name);
                }

                return keyValuePairs;
            }
            catch (Exception)
            {
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Persists the chosen printer, then destroys the Java instance and clears the field so the
        /// next Init builds a new one. Unlike Destroy, it leaves IsConnected and HasError
        /// unchanged.
        /// </summary>
        public void SavePrinterAddress(string printerAddress, string printerName)
        {
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterAddress, printerAddress);
            ZPlayerPrefs.SetString(Static_FixedVariable.key_PrinterName, printerName);

            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
        }

        /// <summary>
        /// Prints the brand name and cuts the paper; it does nothing while IsConnected is false.
        /// </summary>
        public void TestPrint(string printBrandName)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }


            MAndroidJavaObject.Call("setCenter", new object[] { true });
            MAndroidJavaObject.Call("printText", new object[] { printBrandName, false, false, true, true });

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Releases the Java instance and resets the shared error and connection flags. Clearing
        /// HasError lets ConnectPrinter try again, since it skips connecting while that flag is
        /// set.
        /// </summary>
        public void Destroy()
        {
            MAndroidJavaObject.Call("destroy");
            _mAndroidJavaObject = null;
            Static_PrinterVariable.HasError = false;
            Static_PrinterVariable.IsConnected = false;
        }

        /// <summary>
        /// Prints a sale ticket from top to bottom: optional logo, header lines, one block of
        /// ticket fields, the bet details, an optional QR code of barcode, the ticket id, an
        /// optional duplicate mark, then a cut. Times use the 12-hour dd-MM-yy hh:mm tt layout with
        /// AM/PM.
        /// </summary>
        public void PrintTicket(string printBrandName, string terminalName,
                                         string drawName, int gameID, DateTime drawTime,
                                         DateTime TicketTime, decimal totalPoint, List<PrintItems> Details,
                                         string barcode, string logo,
                                         bool Duplicate, bool DoubleRow = true)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", new object[] { true });

            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", new object[] { logo, true });
            }

            MAndroidJavaObject.Call("printText", new object[] { "For Amusement Only", false, false, false, true });
            MAndroidJavaObject.Call("printText", new object[] { printBrandName, false, false, true, true });
            MAndroidJavaObject.Call("printText", new object[] { "KHELO INDIA KHELO", false, false, true, true });

            // All fields go in one printText call, separated by Environment.NewLine, so they print
            // as consecutive lines of a single block.
            MAndroidJavaObject.Call("printText", new object[] { "Agent:   " + terminalName + Environment.NewLine +
                                                            "Game ID:   " + gameID.ToString() + Environment.NewLine +
                                                            "Game Name:   " + drawName + Environment.NewLine +
                                                            "Draw Time:   " + drawTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                            "Ticket Time:   " + TicketTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                            "Total Point:   " + totalPoint.ToString(), false, false, false, false });


            string DetailsText = "---------------------" + Environment.NewLine;

            int DetailsCount = Details.Count;


            // With DoubleRow, items are paired per line. Example with A-10, B-20, C-30: c=0
            // appends "A-10    B-20" plus a newline, and c=2 appends "C-30" with no newline
            // because c is not less than Count-1. An odd last item therefore ends without a line
            // break.
            if (DoubleRow)
            {
                for (var c = 0; c < DetailsCount; c += 2)
                {
                    DetailsText += Details[c].Item + "-" + Details[c].Point;
                    if (c < (DetailsCount - 1))
                    {
                        DetailsText += "    " + Details[c + 1].Item + "-" + Details[c + 1].Point + Environment.NewLine;
                    }

                }
            }
            else
            {
                // Single-column mode puts each item on its own line, each followed by a newline.
                for (var d = 0; d < DetailsCount; d++)
                {
                    DetailsText += Details[d].Item + "-" + Details[d].Point + Environment.NewLine;
                }
            }

            // The whole detail block, including the leading dashed separator, goes out as one
            // printText call.
            MAndroidJavaObject.Call("printText", new object[] { DetailsText, false, false, false, false });



            // Centering is set again before the QR code and the footer text.
            MAndroidJavaObject.Call("setCenter", new object[] { true });

            if (!string.IsNullOrEmpty(barcode))
            {
                MAndroidJavaObject.Call("printQRCode", new object[] { barcode });
            }

            // The ticket id line prints even when barcode is empty, in which case it shows only
            // the prefix.
            MAndroidJavaObject.Call("printText", new object[] { "Ticket ID#" + barcode + Environment.NewLine + "**Ticket not for sale**", false, false, false, true });

            // When Duplicate is true, an extra marker line follows the ticket id and footer.
            if (Duplicate)
            {
                MAndroidJavaObject.Call("printText", new object[] { "**Duplicate**", false, false, false, true });
            }

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Prints a cancellation receipt: optional logo, three header lines, one block with
        /// terminal, draw, ticket and game ids, draw time, play point and cancel time, then a cut.
        /// It returns without printing while disconnected.
        /// </summary>
        public void PrintCancel(string printBrandName, string terminalName,
                                  string drawName, int ticketID,
                                  int gameID, DateTime drawtime, decimal playPoint,
                                  DateTime cancelTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", new object[] { true });

            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", new object[] { logo, true });
            }

            MAndroidJavaObject.Call("printText", new object[] { "FOR AMUSEMENT ONLY", false, false, false, true });
            MAndroidJavaObject.Call("printText", new object[] { printBrandName, false, false, true, true });
            MAndroidJavaObject.Call("printText", new object[] { "CANCEL RECEIPT", false, false, true, true });

            MAndroidJavaObject.Call("printText", new object[] { "Terminal Name:   " + terminalName + Environment.NewLine +
                                                            "Draw Name:   " + drawName + Environment.NewLine +
                                                            "Ticket ID:   " + ticketID.ToString() + Environment.NewLine +
                                                            "Game ID:   " + gameID.ToString() + Environment.NewLine +
                                                            "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                            "Play Point:   " + playPoint.ToString() + Environment.NewLine +
                                                            "Cancel Time:   " + cancelTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false });

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Uses the same layout as PrintCancel, with a claim heading and an extra claim point line.
        /// Claim time uses the same 12-hour format.
        /// </summary>
        public void PrintClaim(
                                string printBrandName,
                                string terminalName, string drawName, int ticketID,
                                int gameID, DateTime drawtime, decimal playPoint,
                                decimal claimPoint, DateTime ClaimTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", new object[] { true });

            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", new object[] { logo, true });
            }

            MAndroidJavaObject.Call("printText", new object[] { "FOR AMUSEMENT ONLY", false, false, false, true });
            MAndroidJavaObject.Call("printText", new object[] { printBrandName, false, false, true, true });
            MAndroidJavaObject.Call("printText", new object[] { "CLAIM RECEIPT", false, false, true, true });

            MAndroidJavaObject.Call("printText", new object[] { "Terminal Name:   " + terminalName + Environment.NewLine +
                                                            "Draw Name:   " + drawName + Environment.NewLine +
                                                            "Ticket ID:   " + ticketID.ToString() + Environment.NewLine +
                                                            "Game ID:   " + gameID.ToString() + Environment.NewLine +
                                                            "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                            "Play Point:   " + playPoint.ToString() + Environment.NewLine +
                                                            "Claim Point:   " + claimPoint.ToString() + Environment.NewLine +
                                                            "Claim Time:   " + ClaimTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false });



            MAndroidJavaObject.Call("testCutting");
        }


        /// <summary>
        /// Prints a retailer sale summary. The date range uses dd-MM-yyyy with no time, the report
        /// time keeps the 12-hour format, and decimals print in their default ToString form.
        /// </summary>
        public void PrintSaleReport(string printBrandName,
                                           string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo,
                                           decimal totalSalePoint, decimal totalClaimPoint,
                                           decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected || MAndroidJavaObject == null)
            {
                return;
            }

            MAndroidJavaObject.Call("setCenter", new object[] { true });

            if (!string.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", new object[] { logo, true });
            }

            MAndroidJavaObject.Call("printText", new object[] { "FOR AMUSEMENT ONLY", false, false, false, true });
            MAndroidJavaObject.Call("printText", new object[] { printBrandName, false, false, true, true });
            MAndroidJavaObject.Call("printText", new object[] { "RETAILER SALE REPORT", false, false, true, true });

            MAndroidJavaObject.Call("printText", new object[] { "Retailer Code:   " + retailerCode + Environment.NewLine +
                                                            "Retailer Name:   " + retailerName + Environment.NewLine +
                                                            "Date from :   " + reportDateFrom.ToString("dd-MM-yyyy") + Environment.NewLine +
                                                            "Date To:   " + reportDateTo.ToString("dd-MM-yyyy") + Environment.NewLine +
                                                            "Total Sale Point:   " + totalSalePoint.ToString() + Environment.NewLine +
                                                            "Total Claim Point:   " + totalClaimPoint.ToString() + Environment.NewLine +
                                                            "Total Commi Point:   " + totalCommiPoint.ToString() + Environment.NewLine +
                                                            "Total Bonus Point:   " + totalBonusPoint.ToString() + Environment.NewLine +
                                                            "Total NTP:   " + totalNTP.ToString() + Environment.NewLine +
                                                            "Report Time:   " + reportTime.ToString("dd-MM-yy hh:mm tt"), false, false, false, false });

            MAndroidJavaObject.Call("testCutting");
        }


        /// <summary>
        /// Starts a connection only while HasError is false. In Bluetooth mode it needs a saved
        /// address and returns if none is stored. Any other mode calls connect with a null argument
        /// array.
        /// </summary>
        public void ConnectPrinter()
        {
            if (Static_PrinterVariable.CommunicationMode == Static_PrinterVariable.PrinterCommunicationMode.Bluetooth)
            {
                var printerAddress = ZPlayerPrefs.GetString(Static_FixedVariable.key_PrinterAddress);

                if (string.IsNullOrEmpty(printerAddress))
                {
                    return;
                }

                if (!Static_PrinterVariable.HasError)
                {
                    MAndroidJavaObject?.Call("connect", new object[] { printerAddress });
                }
            }
            else
            {
                if (!Static_PrinterVariable.HasError)
                {
                    MAndroidJavaObject?.Call("connect", null);
                }
            }
        }

        /// <summary>
        /// Lazily creates a plain Java printer object when the field is empty. An object made here
        /// has none of the mode or callback that Init passes through getInstance.
        /// </summary>
        public AndroidJavaObject MAndroidJavaObject
        {
            get
            {
                if (_mAndroidJavaObject == null)
                {
                    _mAndroidJavaObject = new AndroidJavaObject("com.example.hoinprinterlib.HoinPrinter");
                }

                return _mAndroidJavaObject;
            }
        }
    }

    /// <summary>
    /// Implements the Java callback interface. The Java side invokes onState, onError and onEvent
    /// by name, so these method names and signatures must stay as they are. A null delegate is
    /// skipped instead of throwing.
    /// </summary>
    public class PrinterCallback : AndroidJavaProxy
    {
        private Action<int> actionOnState;
        private Action<int> actionOnError;
        private Action<PrinterEvent> actionOnEvent;

        public PrinterCallback(Action<int> actionOnState,
                                Action<int> actionOnError,
                                Action<PrinterEvent> actionOnEvent) : base("com.example.hoinprinterlib.module.PrinterCallback")
        {
            this.actionOnState = actionOnState;
            this.actionOnError = actionOnError;
            this.actionOnEvent = actionOnEvent;
        }

        public void onState(int state)
        {
            actionOnState?.Invoke(state);
        }

        public void onError(int error)
        {
            actionOnError?.Invoke(error);
        }

        public void onEvent(PrinterEvent printerEvent)
        {
            actionOnEvent?.Invoke(printerEvent);
        }
    }

    /// <summary>
    /// Carries an event code and its payload object; the constructor also binds the Java class with
    /// the matching role.
    /// </summary>
    public class PrinterEvent : AndroidJavaClass
    {
        public int Event;
        public System.Object Object;

        public PrinterEvent(int Event, System.Object Object) : base("com.example.hoinprinterlib.module.PrinterEvent")
        {
            this.Event = Event;
            this.Object = Object;
        }
    }

    /// <summary>
    /// One detail row of a ticket; PrintTicket joins Item and Point with a hyphen, e.g. Item "5"
    /// and Point "20" print as "5-20".
    /// </summary>
    public class PrintItems
    {
        public string Item { get; set; }
        public string Point { get; set; }
    }

}
