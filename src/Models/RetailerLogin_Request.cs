/*
 * The login request: access code, token, code and password, device and system IDs, a byte platform
 * ID, and the city, country, region, IP address and ISP.
 */
namespace Models
{
    public class RetailerLogin_Request
    {
        public string AccessCode { get; set; }
        public string AuthToken { get; set; }
        public string City { get; set; }
        public string Code { get; set; }
        public string Country { get; set; }
        public string DeviceID { get; set; }
        public string IPAddr { get; set; }
        public string ISP { get; set; }
        public string Password { get; set; }
        public byte PlatformID { get; set; }
        public string Region { get; set; }
        public string SystemID { get; set; }
    }
}
