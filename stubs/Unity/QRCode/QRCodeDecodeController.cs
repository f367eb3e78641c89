// Stand-in for the bought QR code scanner package and its camera: the example or a test hands it
// the text that a scan reads; while working it raises onQRScanFinished with that text.
using System;
using UnityEngine;

namespace QRCode
{
    public class DeviceCameraController : MonoBehaviour
    {
        public bool isPlaying { get; set; }
    }

    public class QRCodeDecodeController : MonoBehaviour
    {
        public DeviceCameraController e_DeviceController;

        public event Action<string> onQRScanFinished;

        public void StartWork() => e_DeviceController.isPlaying = true;

        public void StopWork() => e_DeviceController.isPlaying = false;

        public void Reset()
        {
        }

        /// <summary>
        /// Stand-in entry: the camera reads this text.
        /// </summary>
        public void Scan(string text)
        {
            if (e_DeviceController.isPlaying)
            {
                onQRScanFinished?.Invoke(text);
            }
        }
    }
}
