/*
 * Routes receipt printing and printer management across output paths. PrintHandler is a Unity
 * component. It formats ticket, cancel and claim receipts and sale reports through a WinPrint
 * object, gated by the retailer's print flags. Printer discovery, saving, test printing and
 * connection go instead to a USB or Bluetooth wrapper, chosen by the shared
 * Static_PrinterVariable.CommunicationMode. The wrappers are added lazily as components on the
 * same GameObject and report back through callbacks that update Static_PrinterVariable.IsConnected
 * and HasError and show popups. USBThermalPrintWrapper drives a Java USB printer plugin through
 * AndroidJavaObject calls, and AndroidPluginUSBCallback is the Java proxy that parses the plugin's
 * delimited strings before invoking those callbacks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;using System.Linq;
using UnityEngine;

namespace Assets.scripts.Print
{
    /// <summary>
    /// Cross platform external printer support.
    /// </summary>
    public class PrintHandler : MonoBehaviour
    {        
        /// <summary>
        /// Popup used by every callback below to report printer state; it must be assigned in the
        /// inspector, or the first callback that shows a message hits a null reference.
        /// </summary>
        [SerializeField] public  popupScript popupMsg;  

        /// <summary>
        /// Listener handed in by PrinterListCallback; OnGetListDeviceSuccessUSB passes later USB
        /// discovery results to it, and it stays null until that method has been called once.
        /// </summary>
        private Action<Dictionary<string, string>> _PrinterListCallback;
        /// <summary>
        /// Receipt printer object created in Start; all four print methods forward to it rather
        /// than to the USB or Bluetooth wrappers.
        /// </summary>
        private WinPrinting.WinPrint winPrint;
        /// <summary>
        /// Both wrappers are created only by PreparePrinter when the mode needs them, so either may
        /// be null; public methods call PreparePrinter before touching them.
        /// </summary>
        private AndroidPrintWrapper bluetoothPrinter;
        private USBThermalPrintWrapper usbPrinter;

        /// <summary>
        /// Unity calls this once before the first frame, so the receipt printer and the wrapper for
        /// the saved mode exist before any UI action reaches this handler.
        /// </summary>
        private void Start()
        {
            winPrint = new WinPrinting.WinPrint();            
            PreparePrinter();
        }

        /// <summary>
        /// Creates the wrapper of the current communication mode once, with this handler's
        /// callbacks. The Bluetooth wrapper's Init reads the saved mode, which may turn out USB.
        /// </summary>
        private void PreparePrinter()
        {
            // Example: with the mode USB only the USB wrapper is made; with Bluetooth the
            // Bluetooth wrapper is made, and if its Init switched the mode to USB, the recursive
            // call below then creates the USB wrapper as well.
            if (Static_PrinterVariable.CommunicationMode == Static_PrinterVariable.PrinterCommunicationMode.USB)
            {
                if (usbPrinter == null)
                {
                    // AddComponent ties the wrapper's lifetime to this GameObject; the null check
                    // above keeps repeated PreparePrinter calls from adding a second component.
                    usbPrinter = gameObject.AddComponent<USBThermalPrintWrapper>();
                    // Registers this handler's private USB callbacks in the order the wrapper's
                    // Init expects; the Java plugin triggers them later through the callback
                    // proxy.
                    usbPrinter.Init(OnConnectedUSB, OnGetListDeviceSuccessUSB, OnNotFoundAnyDeviceUSB, OnCanNotConnectDeviceUSB, OnPrintErrorUSB, OnDetachedUSB, USBNotPrepare);
                }
            }
            else if (bluetoothPrinter == null)
            {
                bluetoothPrinter = gameObject.AddComponent<AndroidPrintWrapper>();
                bluetoothPrinter.Init(onState, onError, onEvent);
                // Second pass re-reads the mode: if Init changed it to USB, the USB wrapper is
                // created now; otherwise bluetoothPrinter is set and the second pass does nothing,
                // so recursion stops after one extra call.
                PreparePrinter();
            }
        }

        /// <summary>
        /// Evaluated on every access, so a mode change made by a wrapper's Init is seen by the next
        /// dispatch in TestPrint, ConnectPrinter or SavePrinterAddress.
        /// </summary>
        private bool IsUSB => Static_PrinterVariable.CommunicationMode == Static_PrinterVariable.PrinterCommunicationMode.USB;

        #region Common functions

        /// <summary>
        /// Print Ticket Receipt
        /// </summary>
        /// <param name="drawName"></param>
        /// <param name="gameID"></param>
        /// <param name="drawTime"></param>
        /// <param name="TicketTime"></param>
        /// <param name="totalPoint"></param>
        /// <param name="Details"></param>
        /// <param name="barcode"></param>
        /// <param name="Duplicate"></param>
        /// <param name="DoubleRow"></param>
        /// <param name="gameType"></param>
        public void PrintTicket(string drawName,int gameID,DateTime drawTime,DateTime TicketTime,decimal  totalPoint,List<Models.TicketPost_Request.TicketDetails> Details,string barcode, Boolean Duplicate, Boolean DoubleRow, Static.GameType gameType)
        {
            // Retailer setting decides whether tickets print at all; when it is off the call
            // returns silently, without a popup.
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintTicket)
                return;

            // Maps each ticket detail to the receipt item shape, turning Point into text with
            // default ToString formatting; a null Details list would throw here before anything
            // prints.
            var items = Details.Select(x => new WinPrinting.PrintItems { Item = x.Item, Point = x.Point.ToString()}).ToList();

            // Brand name, retailer code and logo location come from static settings, not from the
            // caller.
            winPrint.PrintTicket(
            Static.Static_BrandVariable.BrandName,
            Static.Static_RuntimeVariable.Retailer_Data.Code,
            gameID,
            drawName,
            drawTime,
            TicketTime,
            totalPoint,
            items,
            barcode,
            Static.Static_BrandVariable.PrintLogoLocation,
            Duplicate,
            DoubleRow);          
      
        }    
        /// <summary>
        /// Same pattern as PrintTicket: skipped when the retailer's cancel-print flag is off,
        /// otherwise forwarded with brand, retailer code and logo from static settings.
        /// </summary>
        public void PrintCancel(string drawName, int ticketID,int gameID,DateTime drawtime,decimal playPoint ,DateTime cancelTime)
        {
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintCancel)
                return;
             winPrint.PrintCancel(
                Static.Static_BrandVariable.BrandName,
                Static.Static_RuntimeVariable.Retailer_Data.Code,
                drawName,
                ticketID,
                gameID,
                drawtime,
                playPoint,
                cancelTime,
                Static.Static_BrandVariable.PrintLogoLocation
                );          
        }
        /// <summary>
        /// Skipped when the retailer's claim-print flag is off; otherwise both play and claim
        /// points go to the receipt printer with the static brand, code and logo.
        /// </summary>
        public void PrintClaim(string drawName, int ticketID, int gameID, DateTime drawtime, decimal playPoint, decimal claimPoint, DateTime ClaimTime)
        {
            if (!Static.Static_RuntimeVariable.Retailer_Data.IsPrintClaim)
                return;
            winPrint.PrintClaim(
                Static.Static_BrandVariable.BrandName,
                Static.Static_RuntimeVariable.Retailer_Data.Code,
                drawName,
                ticketID, 
                gameID, 
                drawtime, 
                playPoint, 
                claimPoint, 
                ClaimTime,
                Static.Static_BrandVariable.PrintLogoLocation
                );     
             
        }
        /// <summary>
        /// Unlike the other three print methods, no retailer flag gates the report; totalWinPoint
        /// is forwarded too, followed by a fixed true flag and a zero decimal as the last two
        /// arguments.
        /// </summary>
        public void PrintReport(string retailerName, DateTime reportDateFrom, DateTime reportDateTo,
            decimal totalSalePoint, decimal totalWinPoint, decimal totalClaimPoint,
            decimal totalCommiPoint, decimal totalBonusPoint, decimal totalNTP, DateTime reportTime)
        {
            winPrint.PrintSaleReport(
                Static.Static_BrandVariable.BrandName,
                Static.Static_RuntimeVariable.Retailer_Data.Code,
                retailerName,
                reportDateFrom,
                reportDateTo,
                totalSalePoint,
                totalWinPoint,
                totalClaimPoint,
                totalCommiPoint,
                totalBonusPoint,
                totalNTP,
                reportTime,
                Static.Static_BrandVariable.PrintLogoLocation,
                true,
                decimal.Zero
                );          
        }

        /// <summary>
        /// Call printer discovery, implemented in each platform
        /// </summary>
        /// <returns>name and deployment address as dictionary</returns>
        public Dictionary<string, string> PrinterList()
        {
            // Ensures a wrapper exists, then asks only the Bluetooth wrapper for a list returned
            // at once; if the mode was USB from the start, bluetoothPrinter is null and the result
            // is null.
            PreparePrinter();
            return bluetoothPrinter?.PrinterList();
        }

        /// <summary>
        /// Callback for printer discovery
        /// </summary>
        /// <param name="PrinterListCallback"></param>
        public void PrinterListCallback(Action<Dictionary<string, string>> PrinterListCallback)
        {
            // Stored before discovery starts so that the USB list callback, which the plugin may
            // deliver later, finds a listener.
            _PrinterListCallback = PrinterListCallback;
            PreparePrinter();
            // Only USB discovery is started here; without a USB wrapper nothing happens, and the
            // stored callback waits for a future USB list.
            usbPrinter?.CallPrinterList();
        }

        /// <summary>
        /// Save pair printer name and persistent address
        /// </summary>
        /// <param name="printerAddress">deployment address</param>
        /// <param name="printerName">name of the service</param>
        public void SavePrinterAddress(string printerAddress, string printerName)
        {
            // PreparePrinter runs first so that the wrapper IsUSB selects already exists.
            PreparePrinter();
            if (IsUSB)
            {
                usbPrinter.SavePrinterAddress(printerAddress, printerName);
            }
            else
            {
                // The Bluetooth wrapper drops its plugin on save; Init builds it for the new printer.
                bluetoothPrinter.SavePrinterAddress(printerAddress, printerName);
                // Re-registers the same three callbacks so state, error and event reports keep
                // reaching this handler after the printer change.
                bluetoothPrinter.Init(onState, onError, onEvent);
            }
        }

        /// <summary>
        /// Test print
        /// </summary>
        public void TestPrint()
        {
            // The brand name is the test text in both modes.
            PreparePrinter();
            if (IsUSB)
            {
                usbPrinter.TestPrint(Static.Static_BrandVariable.BrandName);
            }
            else
            {
                bluetoothPrinter.TestPrint(Static.Static_BrandVariable.BrandName);
            }
        }

        /// <summary>
        /// Connect to a registered deployment address
        /// </summary>
        public void ConnectPrinter()
        {
            // Results arrive asynchronously through onState/onError or the USB callbacks below,
            // not as a return value.
            PreparePrinter();
            if (IsUSB)
            {
                usbPrinter.ConnectPrinter();
            }
            else
            {
                bluetoothPrinter.ConnectPrinter();
            }
        }

        #endregion    

        #region Bluetooth callback function

        /// <summary>
        /// Handles connection-state codes from the Bluetooth wrapper, treating Bluetooth, USB and
        /// Wi-Fi connected or disconnected codes alike; any other code changes nothing and shows no
        /// popup.
        /// </summary>
        public void onState(int state)
        {          
            if (state == Static_PrinterVariable.BT_STATE_CONNECTED ||
                state == Static_PrinterVariable.USB_STATE_CONNECTED ||
                state == Static_PrinterVariable.WIFI_STATE_CONNECTED)
            {
                // Both branches clear HasError, which also lets the USB wrapper's ConnectPrinter
                // try again, since it skips connecting while HasError is set.
                Static_PrinterVariable.IsConnected = true;
                Static_PrinterVariable.HasError = false;
                popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), Utility.ErrorSeverity.Success);    
            }
            if (state == Static_PrinterVariable.BT_STATE_DISCONNECTED ||
                state == Static_PrinterVariable.USB_STATE_DISCONNECTED ||
                state == Static_PrinterVariable.WIFI_STATE_DISCONNECTED)
            {
                Static_PrinterVariable.IsConnected = false;
                Static_PrinterVariable.HasError = false;
                popupMsg.ShowPopup(Static_PrinterVariable.StatusByCode(state), Utility.ErrorSeverity.Danger);
            }
        }

        /// <summary>
        /// Any error code marks the printer as failed without touching IsConnected; the shown text
        /// comes from ErrorByCode.
        /// </summary>
        public void onError(int errorCode)
        {
            Static_PrinterVariable.HasError = true;
            popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(errorCode), Utility.ErrorSeverity.Danger);
        }

        public void onEvent(PrinterEvent printerEvent)
        {
            var code = 0;
            // Reads the event's text form as an integer; when that text is not numeric, TryParse
            // leaves code at 0, so only an event whose text parses to CONTEXT_ERROR's value
            // reaches the error path.
            Int32.TryParse(printerEvent.ToString(), out code);
            if (code == Static_PrinterVariable.CONTEXT_ERROR)
            {
                Static_PrinterVariable.HasError = true;
                popupMsg.ShowPopup(Static_PrinterVariable.ErrorByCode(code), Utility.ErrorSeverity.Danger);
            }          
        }
        #endregion

        #region USB callback function

        /// <summary>
        /// Print Callback function
        /// </summary>
        /// <param name="info"></param>
        private void OnConnectedUSB(InfoDeviceUsb info)
        {
            // Called by the proxy after it splits the plugin's device string; deviceName is the
            // fourth '+'-separated field.
            Static_PrinterVariable.IsConnected = true;
            Static_PrinterVariable.HasError = false;
            popupMsg.ShowPopup(info.deviceName + " printer connected.", Utility.ErrorSeverity.Success);
        }

        private void OnDetachedUSB()
        {
            // Only warns; IsConnected and HasError keep their current values.
            popupMsg.ShowPopup("Printer detached.", Utility.ErrorSeverity.Warning);
        }

        private void OnGetListDeviceSuccessUSB(List<string> listDevice)
        {
            // Results are dropped when no listener was registered through PrinterListCallback.
            if (_PrinterListCallback != null)
            {
                // Each device name becomes both key and value, matching the name-to-address shape
                // of PrinterList; ToDictionary needs the names to be distinct.
                _PrinterListCallback(listDevice.ToDictionary(x => x,x => x));
            }
        }

        private void OnNotFoundAnyDeviceUSB()
        {
            // Finding no device is not treated as an error, so HasError stays false and a later
            // USB ConnectPrinter is still attempted.
            Static_PrinterVariable.IsConnected = false;
            Static_PrinterVariable.HasError = false;
            popupMsg.ShowPopup("Printer not found.", Utility.ErrorSeverity.Danger);
        }

        private void OnCanNotConnectDeviceUSB()
        {
            // Setting HasError makes the USB ConnectPrinter skip further attempts until
            // OnConnectedUSB, OnNotFoundAnyDeviceUSB, onState or the wrapper's Destroy clears it.
            Static_PrinterVariable.HasError = true;
            Static_PrinterVariable.IsConnected = false;
            popupMsg.ShowPopup("Cannot connect to printer.", Utility.ErrorSeverity.Danger);
        }

        private void OnPrintErrorUSB(int typeError)
        {
            // Marking the printer disconnected makes the USB wrapper's print methods return early
            // until OnConnectedUSB sets IsConnected again.
            Static_PrinterVariable.HasError = true;
            Static_PrinterVariable.IsConnected = false;
            popupMsg.ShowPopup("Printer error. code:" + typeError.ToString(),  Utility.ErrorSeverity.Danger);
        }

        private void USBNotPrepare()
        {
            // Invoked by the USB wrapper's Prepare when the plugin reports it is not ready.
            popupMsg.ShowPopup("USB not prepared.", Utility.ErrorSeverity.Danger);
        }

        #endregion
    }

    /// <summary>
    /// USB Print service for android to use the thermal printer
    /// </summary>
    public class USBThermalPrintWrapper : MonoBehaviour
    {      
        /// <summary>
        /// Created by the first Init and reused afterwards, so later Init calls keep the callbacks
        /// given the first time.
        /// </summary>
        AndroidPluginUSBCallback pluginCallback;
        /// <summary>
        /// Raised by Prepare when the plugin is not ready; may be null, and Prepare checks it.
        /// </summary>
        Action _USBNotPrepare;
        /// <summary>
        /// Backing field for the lazily created MAndroidJavaObject property.
        /// </summary>
        AndroidJavaObject _mAndroidJavaObject;

        /// <summary>
        /// Initial the USB mode printer connection and register call back
        /// </summary>
        /// <param name="OnConnectedCallback"></param>
        /// <param name="OnGetListDeviceSuccessCallback"></param>
        /// <param name="OnNotFoundAnyDeviceCallback"></param>
        /// <param name="OnCanNotConnectDeviceCallback"></param>
        /// <param name="OnPrintErrorCallback"></param>
        /// <param name="OnDettackCallback"></param>
        /// <param name="USBNotPrepare"></param>
        public void Init(Action<InfoDeviceUsb> OnConnectedCallback,
            Action<List<string>> OnGetListDeviceSuccessCallback,
            Action OnNotFoundAnyDeviceCallback = null,
            Action OnCanNotConnectDeviceCallback = null,
            Action<int> OnPrintErrorCallback = null,   
            Action OnDettackCallback = null,
            Action USBNotPrepare = null)
        {
            _USBNotPrepare = USBNotPrepare;
            // Gets the running Android activity from UnityPlayer's static currentActivity field;
            // StartPrinter receives it together with the proxy.
            AndroidJavaObject currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            if (pluginCallback == null)
            {
                pluginCallback = new AndroidPluginUSBCallback
                    (
                        OnConnectedCallback,
                        OnGetListDeviceSuccessCallback,
                        OnNotFoundAnyDeviceCallback,
                        OnCanNotConnectDeviceCallback,
                        OnPrintErrorCallback,
                        OnDettackCallback
                    );
            }
            if (_mAndroidJavaObject == null)
            {   
                _mAndroidJavaObject = MAndroidJavaObject;
            }
            // StartPrinter runs on every Init, including repeat calls, giving the plugin the proxy
            // it reports back through and the activity.
            MAndroidJavaObject.Call("StartPrinter", new object[] { pluginCallback, currentActivity });
        }

        /// <summary>
        /// Call grab available USB printer service
        /// </summary>
        public void CallPrinterList()
        {
            // Returns nothing; the device list arrives later through the proxy's
            // OnGetListUSBDeviceSuccess.
            MAndroidJavaObject.Call("GetListDevice");
        }

        /// <summary>
        /// Save the connected printer information as serialized delimited string printer model name and service location
        /// </summary>
        /// <param name="printerAddress"></param>
        /// <param name="printerName"></param>
        public void SavePrinterAddress(string printerAddress,string printerName)
        {
            // Stores both values under fixed keys; ConnectPrinter later reads the address back
            // from the same key.
            ZPlayerPrefs.SetString(Static.Static_FixedVariable.key_PrinterAddress, printerAddress);
            ZPlayerPrefs.SetString(Static.Static_FixedVariable.key_PrinterName, printerName);
        }

        /// <summary>
        /// test print the brand name on the printer
        /// </summary>
        /// <param name="printBrandName">printed text</param>
        public void TestPrint(string printBrandName)
        {
            // Stops when the plugin is not ready; Prepare has already raised the not-prepared
            // callback.
            if (!Prepare())
                return;

            // Centres the text and applies the bold header format using alignment and format enum
            // values from the Bluetooth print plugin namespace, then prints the brand and cuts the
            // page.
            MAndroidJavaObject.Call("SetAlign", BelnoRa.PrintBlueToothPlugin.AlignType.CENTER);
            MAndroidJavaObject.Call("SetFormatText", BelnoRa.PrintBlueToothPlugin.FormatTextType.TEXT_FORMAT_HEADER_BOLD);
            MAndroidJavaObject.Call("PrintText", printBrandName);
            MAndroidJavaObject.Call("CutPage");

        }

        /// <summary>
        /// Ordinary method rather than a Unity message, so it runs only when called; it disconnects
        /// through the plugin and resets both shared flags.
        /// </summary>
        public void Destroy()
        {
            MAndroidJavaObject.Call("Disconnect");
            Static_PrinterVariable.HasError = false;
            Static_PrinterVariable.IsConnected = false;
        }

        /// <summary>
        /// check if the printer connection is ready to use
        /// </summary>
        /// <returns></returns>
        public bool Prepare()
        {

            // The plugin's Prepare decides readiness; on false the not-prepared callback fires
            // before false is returned to the caller.
            var ready = MAndroidJavaObject.Call<bool>("Prepare");
            if (!ready)
            {
                if (_USBNotPrepare != null)
                {
                    _USBNotPrepare();
                }
            }
            return ready;
        }

        /// <summary>
        /// Print the ticket expected to have as many as 2 pair on each line
        /// </summary>
        /// <param name="printBrandName">the text printed on the top of the ticket</param>
        /// <param name="terminalName">the pos identification</param>
        /// <param name="drawName"></param>
        /// <param name="gameID"></param>
        /// <param name="drawTime"></param>
        /// <param name="TicketTime"></param>
        /// <param name="totalPoint"></param>
        /// <param name="Details"></param>
        /// <param name="barcode"></param>
        /// <param name="logo">business logo - could be a logo file path</param>
        /// <param name="Duplicate"></param>
        /// <param name="DoubleRow"></param>
        public void PrintTicket(string printBrandName, string terminalName, string drawName, int gameID, DateTime drawTime, DateTime TicketTime, decimal totalPoint,
            List<PrintItems> Details, string barcode, string logo, bool Duplicate, bool DoubleRow = true)
        {
            // Silently skipped while the shared flag says no printer is connected; nothing is
            // queued for later.
            if (!Static_PrinterVariable.IsConnected)
                return;
            if (MAndroidJavaObject == null)
                return;

            // Centre alignment stays on for the logo and header lines; the logo is printed only
            // when a path is given.
            MAndroidJavaObject.Call("setCenter", true);
            if (!String.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }

            // Fixed disclaimer line printed first on every receipt from this wrapper, followed by
            // the brand and draw name.
            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);

            MAndroidJavaObject.Call("printText", printBrandName,
                false,//double size 
                false,//isBold 
                bool.Parse("true"),//isShowDetail
                bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", drawName,
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            // Header block is one string joined with Environment.NewLine; times use
            // day-month-two-digit-year with a 12-hour clock and AM/PM marker, so 14:05 prints as
            // 02:05 PM.
            MAndroidJavaObject.Call("printText", "Draw Name:   " + drawName + Environment.NewLine +
                                                                 "Terminal Name:   " + terminalName + Environment.NewLine +
                                                                 "Game ID:   " + gameID.ToString() + Environment.NewLine +
                                                                  "Draw Time:   " + drawTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                                  "Ticket Time:   " + TicketTime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                                                                  "Total Point:   " + totalPoint.ToString(),
                    false,//double size 
                    false,//isBold 
                    bool.Parse("False"),//isShowDetail
                    false);//isNewLine

            // Separator line opens the item block, and items are appended to the same string.
            var str = "---------------------" + Environment.NewLine;
            var s = Details.Count;
            // Pairs items on one line; with five items A to E the lines are "A-p    B-p", "C-p
            // D-p", then "E-p", which has no trailing newline because i < s - 1 fails at i = 4.
            // With no items, only the separator prints.
            if (DoubleRow)
            {
                for (int i = 0; i < s; i += 2)
                {
                    str += Details[i].Item + "-" + Details[i].Point;
                    if (i < s - 1)
                    {
                        str += "    " + Details[i + 1].Item + "-" + Details[i + 1].Point + Environment.NewLine;
                    }
                }
            }
            else
            {
                // Single-column layout: one item per line, each ending with a newline.
                for (int i = 0; i < s; i++)
                {
                    str += Details[i].Item + "-" + Details[i].Point + Environment.NewLine;
                }
            }

            // The whole item block goes to the plugin in a single call.
            MAndroidJavaObject.Call("printText", str,
                    false,//double size 
                    false,//isBold 
                    bool.Parse("False"),//isShowDetail
                    bool.Parse("False"));//isNewLine

            // Centre is set again so the QR code and footer lines are centred after the item
            // block.
            MAndroidJavaObject.Call("setCenter", true);

            // The QR code encodes the barcode text and is left out when it is empty; the Ticket ID
            // line below still prints either way.
            if (!string.IsNullOrEmpty(barcode))
            {
                MAndroidJavaObject.Call("printQRCode", barcode);
            }

            MAndroidJavaObject.Call("printText", "Ticket ID#" + barcode + Environment.NewLine +
                                                                  "**Ticket not for sale**",
                false,//double size 
                false,//isBold 
                bool.Parse("False"),//isShowDetail
                bool.Parse("true"));//isNewLine

            // Reprints carry an extra marker line below the footer.
            if (Duplicate)
            {
            MAndroidJavaObject.Call("printText", "**Duplicate**",
                false,//double size 
                false,//isBold 
                bool.Parse("False"),//isShowDetail
                bool.Parse("true"));//isNewLine
            }

            // Ends with the plugin's cut command.
            MAndroidJavaObject.Call("testCutting");

        }

        /// <summary>
        /// Cancel receipt: same connection checks, logo, disclaimer and brand as PrintTicket, then
        /// a CANCEL RECEIPT title and one detail block with draw and cancel times.
        /// </summary>
        public void PrintCancel(
            string printBrandName,
            string terminalName,
            string drawName, int ticketID,
            int gameID, DateTime drawtime,
            decimal playPoint,
            DateTime cancelTime,
            string logo)
        {
            if (!Static_PrinterVariable.IsConnected)
                return;
            if (MAndroidJavaObject == null)
                return;

            MAndroidJavaObject.Call("setCenter", true);
            if (!String.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);

            MAndroidJavaObject.Call("printText", printBrandName,
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "CANCEL RECEIPT",
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + Environment.NewLine +
                "Draw Name:   " + drawName + Environment.NewLine +
                "Ticket ID:   " + ticketID.ToString() + Environment.NewLine +
                "Game ID:   " + gameID.ToString() + Environment.NewLine +
                "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                "Play Point:   " + playPoint.ToString() + Environment.NewLine +
                "Cancel Time:   " + cancelTime.ToString("dd-MM-yy hh:mm tt"),
                false,//double size 
                false,//isBold 
                bool.Parse("False"),//isShowDetail
                false);//isNewLine

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Claim receipt built like the cancel receipt, adding the claim point line and a CLAIM
        /// RECEIPT title.
        /// </summary>
        public void PrintClaim(string printBrandName, string terminalName,
                               string drawName, int ticketID,
                               int gameID, DateTime drawtime,
                               decimal playPoint, decimal claimPoint,
                               DateTime ClaimTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected)
                return;
            if (MAndroidJavaObject == null)
                return;

            MAndroidJavaObject.Call("setCenter", true);
            if (!String.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);

            MAndroidJavaObject.Call("printText", printBrandName,
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "CLAIM RECEIPT",
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "Terminal Name:   " + terminalName + Environment.NewLine +
                "Draw Name:   " + drawName + Environment.NewLine +
                "Ticket ID:   " + ticketID.ToString() + Environment.NewLine +
                "Game ID:   " + gameID.ToString() + Environment.NewLine +
                "Draw Time:   " + drawtime.ToString("dd-MM-yy hh:mm tt") + Environment.NewLine +
                "Play Point:   " + playPoint.ToString() + Environment.NewLine +
                "Claim Point:   " + claimPoint.ToString() + Environment.NewLine +
                "Claim Time:   " + ClaimTime.ToString("dd-MM-yy hh:mm tt"),
                false,//double size 
                false,//isBold 
                bool.Parse("False"),//isShowDetail
                false);//isNewLine

            MAndroidJavaObject.Call("testCutting");
        }

        /// <summary>
        /// Sale report: the date range prints as dd-MM-yyyy without a time, while the report time
        /// uses the same 12-hour format as receipts.
        /// </summary>
        public void PrintSaleReport(string printBrandName,string retailerCode, string retailerName, DateTime reportDateFrom, DateTime reportDateTo,
                                    decimal totalSalePoint, decimal totalClaimPoint,
                                    decimal totalCommiPoint, decimal totalBonusPoint,
                                    decimal totalNTP, DateTime reportTime, string logo)
        {
            if (!Static_PrinterVariable.IsConnected)
                return;
            if (MAndroidJavaObject == null)
                return;
    
            MAndroidJavaObject.Call("setCenter", true);
            if (!String.IsNullOrEmpty(logo))
            {
                MAndroidJavaObject.Call("printImage", logo, true);
            }

            MAndroidJavaObject.Call("printText", "FOR AMUSEMENT ONLY", false, false, false, true);

            MAndroidJavaObject.Call("printText", printBrandName,
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "RETAILER SALE REPORT",
                    false,//double size 
                    false,//isBold 
                    bool.Parse("true"),//isShowDetail
                    bool.Parse("true"));//isNewLine

            MAndroidJavaObject.Call("printText", "Retailer Code:   " + retailerCode + Environment.NewLine +
                                                                        "Retailer Name:   " + retailerName + Environment.NewLine +
                                                                "Date from :   " + reportDateFrom.ToString("dd-MM-yyyy") + Environment.NewLine +
                                                                "Date To:   " + reportDateTo.ToString("dd-MM-yyyy") + Environment.NewLine +
                                                                "Total Sale Point:   " + totalSalePoint.ToString() + Environment.NewLine +
                                                                "Total Claim Point:   " + totalClaimPoint.ToString() + Environment.NewLine +
                                                                "Total Commi Point:   " + totalCommiPoint.ToString() + Environment.NewLine +
                                                                "Total Bonus Point:   " + totalBonusPoint.ToString() + Environment.NewLine +
                                                                "Total NTP:   " + totalNTP.ToString() + Environment.NewLine +
                                                                "Report Time:   " + reportTime.ToString("dd-MM-yy hh:mm tt"),
                false,//double size 
                false,//isBold 
                bool.Parse("False"),//isShowDetail
                false);//isNewLine

            MAndroidJavaObject.Call("testCutting");
        }
        #region connection

        /// <summary>
        /// Connect printer with available address
        /// </summary>
        public void ConnectPrinter()
        {
            // Reads the address saved by SavePrinterAddress; with nothing saved it returns without
            // a popup.
            var address = ZPlayerPrefs.GetString(Static.Static_FixedVariable.key_PrinterAddress);
            if (string.IsNullOrEmpty(address))
                return;

            // While a previous error is flagged, no connect is attempted.
            if (!Static_PrinterVariable.HasError)
            {
                int command = 0;
                // The part after the first '#' is the device number, so a value such as "x#3"
                // sends Connect(3); non-numeric text gives 0, and an address without '#' makes the
                // [1] index throw.
                Int32.TryParse(address.Split('#')[1],out command);
                MAndroidJavaObject?.Call("Connect", command);
            }               
        }

        /// <summary>
        /// Creates the Java USB connector object on first access and reuses it afterwards, so every
        /// call in this wrapper goes to the same plugin instance.
        /// </summary>
        public AndroidJavaObject MAndroidJavaObject
        {
            get
            {
                if (_mAndroidJavaObject == null)
                {
                    _mAndroidJavaObject = new AndroidJavaObject("com.belnora.print_usb_otg_unity.PrinterConnectorUSB");
                }
                return _mAndroidJavaObject;
            }
        }
       
        #endregion
    }

    /// <summary>
    /// proxy receiving the USB printer plugin callbacks and passing them on
    /// </summary>
    public class AndroidPluginUSBCallback : AndroidJavaProxy
    {
        /// <summary>
        /// Each callback may be null; every handler below checks before invoking it.
        /// </summary>
        private Action OnDettackCallback;
        private Action OnNotFoundAnyDeviceCallback;
        private Action OnCanNotConnectDeviceCallback;
        private Action<InfoDeviceUsb> OnConnectedCallback;
        private Action<List<string>> OnGetListDeviceSuccessCallback;
        private Action<int> OnPrintErrorCallback;

        /// <summary>
        /// Binds the proxy to the plugin's Java callback interface by full name without callbacks,
        /// so each event only logs.
        /// </summary>
        public AndroidPluginUSBCallback() : base("com.belnora.print_usb_otg_unity.PluginCallbackUSB")
        {

        }

        /// <summary>
        /// The Java interface name must match the plugin's, or the proxy passed to StartPrinter
        /// receives no events.
        /// </summary>
        public AndroidPluginUSBCallback(
            Action<InfoDeviceUsb> OnConnectedCallback, 
            Action<List<string>> OnGetListDeviceSuccessCallback, 
            Action OnNotFoundAnyDeviceCallback = null, 
            Action OnCanNotConnectDeviceCallback = null,
            Action<int> OnPrintErrorCallback = null,
            Action OnDettackCallback = null) : 
            base("com.belnora.print_usb_otg_unity.PluginCallbackUSB")
        {
            this.OnConnectedCallback = OnConnectedCallback;
            this.OnGetListDeviceSuccessCallback = OnGetListDeviceSuccessCallback;
            this.OnNotFoundAnyDeviceCallback = OnNotFoundAnyDeviceCallback;
            this.OnCanNotConnectDeviceCallback = OnCanNotConnectDeviceCallback;
            this.OnPrintErrorCallback = OnPrintErrorCallback;
            this.OnDettackCallback = OnDettackCallback;
        }

        /// <summary>
        /// AndroidJavaProxy invokes these handlers by method name from Java, so their names must
        /// match the plugin's interface even though they are private.
        /// </summary>
        private void OnPrintError(int errorCode)
        {
            if (OnPrintErrorCallback != null)
            {
                OnPrintErrorCallback(errorCode);
            }
            Debug.Log("AndroidPluginCallback callback OnPrintError ");
        }

        private void OnUSBDettack()
        {
            if (OnDettackCallback != null)
            {
                OnDettackCallback();
            }
            Debug.Log("AndroidPluginCallback callback OnUSBDettack ");
        }

        private void OnUSBConnected(string infoDevice)
        {
            // A trailing '+' is stripped so it does not add an empty final field; "P+12+0+D+M+"
            // becomes productName P, deviceID 12, protocol 0, deviceName D, manufacturer M.
            if (infoDevice[infoDevice.Length - 1] == '+')
            {
                infoDevice = infoDevice.Substring(0, infoDevice.Length - 1);
            }
            var info = new InfoDeviceUsb();
            var splitInfo = infoDevice.Split('+');
            info.productName = splitInfo[0];
            // int.Parse throws on non-numeric ID or protocol fields, and fewer than five fields
            // make the indexing throw, so the connected callback is not reached.
            info.deviceID = int.Parse(splitInfo[1]);
            info.deviceProtocol = int.Parse(splitInfo[2]);
            info.deviceName = splitInfo[3];
            info.manufactureName = splitInfo[4];
            if (OnConnectedCallback != null)
            {
                OnConnectedCallback(info);
            }
            Debug.Log("AndroidPluginCallback callback OnConnected \n" + info.productName + "\n" +
                info.deviceID + "\n" +
                info.deviceProtocol + "\n" +
                info.deviceName + "\n" +
                info.manufactureName);
        }

        private void OnGetListUSBDeviceSuccess(string listDevice)
        {
            // A trailing '$' is removed first; without this "A$B$" would split into A, B and an
            // empty name, and with it the list is just A and B.
            if (listDevice[listDevice.Length - 1] == '$')
            {
                listDevice = listDevice.Substring(0, listDevice.Length - 1);
            }

            var listPrinterModel = new List<string>();
            var splitListPrinter = listDevice.Split('$');
            listPrinterModel.AddRange(splitListPrinter);
            if (OnGetListDeviceSuccessCallback != null)
            {
                OnGetListDeviceSuccessCallback(listPrinterModel);
            }
            // Logs after the callback, using the string with its trailing '$' already removed.
            Debug.Log("AndroidPluginCallback callback OnGetListDeviceSuccess \n" + listDevice);
        }

        private void OnNotFoundAnyUSBDevice()
        {
            if (OnNotFoundAnyDeviceCallback != null)
            {
                OnNotFoundAnyDeviceCallback();
            }
            Debug.Log("AndroidPluginCallback callback OnNotFoundAnyDevice ");
        }

        private void OnCanNotConnectUSBDevice()
        {
            if (OnCanNotConnectDeviceCallback != null)
            {
                OnCanNotConnectDeviceCallback();
            }
            Debug.Log("AndroidPluginCallback callback OnCanNotConnectDevice ");
        }
    }
}
