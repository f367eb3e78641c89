/*
 * Prints a test ticket through the PrintHandler found in the scene and tells the server that a
 * test print was made. Start must run first to locate the handler. Without a handler, PrintSample
 * does nothing.
 */
using Assets.scripts.Utility;
using Models;
using Newtonsoft.Json;
using Static;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TicketPost_Request = Models.TicketPost_Request;
using UnityEngine.Networking;
using UnityEngine;
using QRCode;
using Assets.scripts.Print;
using UnityEngine.SceneManagement;

public class MigrationWindow : MonoBehaviour
{
    [SerializeField]
    private ErrorMessageBox ErrorMsgBox;
    [SerializeField]
    private popupScript PopupDialog;

    [HideInInspector]
    private PrintHandler printController;

    private void Start()
    {
        printController = FindObjectOfType<PrintHandler>();
    }

    private void Update()
    {

    }

    /// <summary>
    /// The flag on Retailer_Data is set before printing. StartCoroutine runs TestPrintFlagUpdate up
    /// to its first yield, so the status request is already sent when PrintTicket is called,
    /// although its response is not awaited.
    /// </summary>
    public void PrintSample()
    {
        if (printController == null)
        {
            return;
        }

        Static_RuntimeVariable.Retailer_Data.IsPrintTicket = true;
        StartCoroutine(TestPrintFlagUpdate());
        printController.PrintTicket("TEST", 0, DateTime.Now, DateTime.Now, 0, new List<TicketPost_Request.TicketDetails>(), "", false, false, Static_RuntimeVariable.SelectedGameType);
    }

    public void ExitApplication()
    {
        Application.Quit();
    }


    /// <summary>
    /// Sends the current Common_Request as a JSON body in a GET to the test-print status URL.
    /// </summary>
    private IEnumerator TestPrintFlagUpdate()
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArr = encoding.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));
        string url = Static_ServiceVariable.ServiceURL_TestPrintStatusUpdate;

        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(byteArr);
            www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();

            var error = www.error;
        }
    }
}
