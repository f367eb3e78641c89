/*
 * Pins connections made through UnityWebRequest by accepting a server certificate only when its
 * public key, as a hex string, equals Static_ServiceVariable.CetfiticatePublicKey, ignoring case.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;
using Static;

namespace Assets.scripts.Utility
{
    class AcceptAllCertificatesSignedWithASpecificKeyPublicKey : CertificateHandler
    {
        protected override bool ValidateCertificate(byte[] certificateData)
        {
            X509Certificate2 certificate = new X509Certificate2(certificateData);
            if (certificate.GetPublicKeyString().ToLower().Equals(Static_ServiceVariable.CetfiticatePublicKey.ToLower()))
            {
                return true;
            }
            return false;
        }

    }
}
