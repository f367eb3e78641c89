/// <summary>
/// Plain data holder for a USB device's product name, ids, protocol and names.
/// </summary>
public class InfoDeviceUsb
{
    public string productName;
    public int deviceID;
    public int deviceProtocol;
    public string deviceName;
    public string manufactureName;
}
