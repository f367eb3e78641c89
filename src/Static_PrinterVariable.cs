/*
 * Holds printer-wide settings and the numeric codes used to report printer events, plus lookups
 * that turn a code into a severity or a readable message. Codes 0 to 7 are connection states for
 * Bluetooth, Wi-Fi and USB, while 1000 to 1010 and 9999 are errors. Status text and error text
 * therefore come from separate lookups. CommunicationMode, set from the settings screen, decides
 * how printers are listed there.
 */
using Assets.scripts.Utility;

public static class Static_PrinterVariable
{
    /// <summary>
    /// Wifi has the value 0, so a default value of this enum reads as Wifi even though the property
    /// below starts as Bluetooth.
    /// </summary>
    public enum PrinterCommunicationMode
    {
        Bluetooth = 1,
        Wifi      = 0,
        USB = 2
    }

    #region errors and status
    //error code and status
    public static int BT_STATE_DISCONNECTED = 0;
    public static int BT_STATE_LISTEN = 1;
    public static int BT_STATE_CONNECTING = 2;
    public static int BT_STATE_CONNECTED = 3;
    public static int WIFI_STATE_CONNECTED = 4;
    public static int WIFI_STATE_DISCONNECTED = 5;
    public static int USB_STATE_CONNECTED = 6;
    public static int USB_STATE_DISCONNECTED = 7;
    /// <summary>
    /// Error codes start at 1000, apart from the state codes 0 to 7.
    /// </summary>
    public static int BT_NOT_AVALIBLE = 1000;
    public static int BT_UNABLE_CONNECT_TO_DEVICE = 1001;
    public static int BT_CONNECTION_LOST = 1002;
    public static int CONTEXT_ERROR = 1003;
    public static int WIFI_SEND_FAILED = 1004;
    public static int WIFI_CONNECT_ERROR = 1005;
    public static int USB_NOT_FIND_DEVICE = 1006;
    public static int USB_NO_PERMISSION = 1007;
    public static int BT_NO_PERMISSION = 1008;
    public static int DEVICE_NOT_CONNECTED = 1009;
    public static int IMAGE_NOT_FONUD = 1010;
    public static int NULL_POINTER_EXCEPTION = 9999;

    #endregion errors and status

    #region  public properties

    public static bool IsConnected
    {
        get;
        set;
    }

    public static bool HasError
    {
        get;
        set;
    }

    /// <summary>
    /// Starts true until something sets it.
    /// </summary>
    public static bool FiftyEightMM_Paper
    {
        get;
        set;
    } = true;


    /// <summary>
    /// Starts as Bluetooth; GameSett.ModeChange switches it and GameSett.SearchPrinterList branches
    /// on it.
    /// </summary>
    public static PrinterCommunicationMode CommunicationMode
    { 
        get; 
        set; 
    } = PrinterCommunicationMode.Bluetooth; 
    
    

    #endregion  public properties



    #region  public methods
    /// <summary>
    /// Only the three disconnected states return Danger. Every other code, error codes included,
    /// returns Success, so 1001 yields Success.
    /// </summary>
    public static Assets.scripts.Utility.ErrorSeverity SeverityByCode(int code)
    {
        if (code == BT_STATE_DISCONNECTED || code == WIFI_STATE_DISCONNECTED || code == USB_STATE_DISCONNECTED)
        {
            return ErrorSeverity.Danger;
        }
        else
        {
            return ErrorSeverity.Success;
        }
    }

    /// <summary>
    /// Covers the eight state codes 0 to 7; any other code, errors included, returns an empty
    /// string.
    /// </summary>
    public static string StatusByCode(int statusCode)
    {
        if (statusCode == BT_STATE_DISCONNECTED)
        {
            return "Bluetooth disconnected";
        }
        else if (statusCode == BT_STATE_LISTEN)
        {
            return "Bluetooth is listening";
        }
        else if (statusCode == BT_STATE_CONNECTING)
        {
            return "Bluetooth connecting";
        }
        else if (statusCode == BT_STATE_CONNECTED)
        {
            return "Bluetooth connected";
        }
        else if (statusCode == WIFI_STATE_CONNECTED)
        {
            return "wifi connected";
        }
        else if (statusCode == WIFI_STATE_DISCONNECTED)
        {
            return "wifi disconnected";
        }
        else if (statusCode == USB_STATE_CONNECTED)
        {
            return "usb connected";
        }
        else if (statusCode == USB_STATE_DISCONNECTED)
        {
            return "usb disconnected";
        }
        return "";
    }

    /// <summary>
    /// Covers codes 1000 to 1010 and 9999; state codes and unknown values return an empty string.
    /// </summary>
    public static string ErrorByCode(int errorCode)
    {
        if (errorCode == BT_NOT_AVALIBLE)
        {
            return "Bluetooth is not available on this device";
        }
        else if (errorCode == BT_UNABLE_CONNECT_TO_DEVICE)
        {
            return "Unable to connect to Bluetooth";
        }
        else if (errorCode == BT_CONNECTION_LOST)
        {
            return "Unable to connect Bluetooth or Bluetooth disconnect";
        }
        else if (errorCode == CONTEXT_ERROR)
        {
            return "Context error";
        }
        else if (errorCode == WIFI_SEND_FAILED)
        {
            return "WIFI failed to send data";
        }
        else if (errorCode == WIFI_CONNECT_ERROR)
        {
            return "WIFI connection failed";
        }
        else if (errorCode == USB_NOT_FIND_DEVICE)
        {
            return "USB connection failed";
        }
        else if (errorCode == USB_NO_PERMISSION)
        {
            return "USB does not have permission";
        }
        else if (errorCode == BT_NO_PERMISSION)
        {
            return "Bluetooth has no permissions";
        }
        else if (errorCode == DEVICE_NOT_CONNECTED)
        {
            return "Device not connected";
        }
        else if (errorCode == IMAGE_NOT_FONUD)
        {
            return "Image not found";
        }
        else if (errorCode == NULL_POINTER_EXCEPTION)
        {
            return "null pointer exception";
        }
        return "";
    }
    #endregion public methods
}
