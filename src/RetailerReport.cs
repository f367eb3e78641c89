/*
 * Shows a retailer sales report for a chosen period and can print its totals. ShowReport turns a
 * ReportDate choice into a from/to pair and stores it in _fromDate and _toDate. It copies that
 * pair onto the two date pickers and starts CollectReportData, which fetches rows from the
 * sale-report service, binds them to the grid and writes six column totals plus the range text.
 * PrintReport later reads the grid's rows and the stored range, and sends the totals to the print
 * handler found in Start. When a request fails, the error dialog opens with a category that
 * OnSystemError_Handler switches on.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.Dates;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RetailerReport : MonoBehaviour
{
    /// <summary>
    /// The values are fixed because ShowReport casts its int argument straight to this enum; a
    /// number outside 0 to 6 matches no case, so the previous range is reused.
    /// </summary>
    [Serializable]
    public enum ReportDate
    {
        Today = 0,
        Yesterday = 1,
        ThisWeek = 2,
        LastWeek = 3,
        ThisMonth = 4,
        LastMonth = 5,
        DateRange = 6,
    }

    [SerializeField] public ReportGridAdapter grid;
    [SerializeField] public ErrorMessageBox _ErrorDialog;
    [SerializeField] public Text TextTotalSale;
    [SerializeField] public Text TextWinPoint;
    [SerializeField] public Text TextTotalClaim;
    [SerializeField] public Text TextTotalCommi;
    [SerializeField] public Text TextTotalOptrCommi;
    [SerializeField] public Text TextTotalNTP;
    [SerializeField] public Text TextDateRange;
    /// <summary>
    /// Holds the range of the latest ShowReport call, including the time of day for the relative
    /// choices; PrintReport reads it, so ShowReport must run before a print.
    /// </summary>
    private DateTime _fromDate;
    private DateTime _toDate;
    [SerializeField] public DatePicker DateFrom;
    [SerializeField] public DatePicker DateTo;

    Assets.scripts.Print.PrintHandler printController;
    [SerializeField] private popupScript _PopupMessageBox;


    /// <summary>
    /// When the scene has no print handler, printController stays null and PrintReport returns
    /// without doing anything.
    /// </summary>
    void Start()
    {
        printController =
               UnityEngine.Object.FindObjectOfType<Assets.scripts.Print.PrintHandler>();

        if (printController != null)
        {
            printController.popupMsg = _PopupMessageBox;
            printController.ConnectPrinter();
        }

    }

    public void ShowReport(int reportDate)
    {
        DateTime datetimeNow = DateTime.Now;
        ReportDate rd = (ReportDate)reportDate;
        switch (rd)
        {
            case ReportDate.Today:
                _fromDate = datetimeNow;
                _toDate = datetimeNow;
                break;
            case ReportDate.Yesterday:
                _fromDate = datetimeNow.AddDays(-1);
                _toDate = datetimeNow.AddDays(-1);
                break;
            case ReportDate.ThisWeek:
                int int_CurDay;
                // Converts DayOfWeek, where Sunday is 0, into days since Monday: Wednesday (3)
                // gives 2 and Sunday gives 6, so fd is the Monday that starts the current week.
                if (datetimeNow.DayOfWeek == DayOfWeek.Sunday)
                { int_CurDay = 6; }
                else
                { int_CurDay = (int)datetimeNow.DayOfWeek - 1; }
                DateTime fd = datetimeNow.AddDays(-int_CurDay);
                _fromDate = fd;
                _toDate = datetimeNow;
                break;
            case ReportDate.LastWeek:
                int int_CurDay2;
                // Uses the same Monday offset as ThisWeek. If today is Wednesday the 15th, Monday
                // is the 13th, so last week runs from Monday the 6th to Sunday the 12th.
                if (datetimeNow.DayOfWeek == DayOfWeek.Sunday)
                { int_CurDay2 = 6; }
                else
                { int_CurDay2 = (int)datetimeNow.DayOfWeek - 1; }
                DateTime monday_of_current = datetimeNow.AddDays(-int_CurDay2);
                DateTime monday_LastWeek = monday_of_current.AddDays(-7);
                DateTime sunday_LastWeek = monday_of_current.AddDays(-1);
                _fromDate = monday_LastWeek;
                _toDate = sunday_LastWeek;
                break;
            case ReportDate.ThisMonth:
                DateTime first_day_thismonth = new DateTime(datetimeNow.Year, datetimeNow.Month, 1);
                _fromDate = first_day_thismonth;
                _toDate = datetimeNow;
                break;
            case ReportDate.LastMonth:
                DateTime first_day_thismonth2 = new DateTime(datetimeNow.Year, datetimeNow.Month, 1);
                // On 10 March this gives 1 February. Adding a month and subtracting a day then
                // yields 28 or 29 February, so the month's length never needs to be looked up.
                DateTime first_day_lastmonth = first_day_thismonth2.AddMonths(-1);
                DateTime first_day_lastmonth2 = new DateTime(first_day_lastmonth.Year, first_day_lastmonth.Month, 1);
                DateTime last_day_lastmonth = first_day_lastmonth2.AddMonths(1).AddDays(-1);

                _fromDate = first_day_lastmonth;
                _toDate = last_day_lastmonth;
                break;
            case ReportDate.DateRange:
                // The pickers are read before the lines after the switch write the dates back to
                // them. Swapping this order would overwrite the user's range.
                _fromDate = DateFrom.SelectedDate;
                _toDate = DateTo.SelectedDate;
                break;
        }

        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive GameObject.
        this.gameObject.SetActive(true);
        // Echoes the computed range onto the pickers, so a later DateRange call starts from it.
        DateFrom.SelectedDate = _fromDate;
        DateTo.SelectedDate = _toDate;

        StartCoroutine(CollectReportData(_fromDate, _toDate));
    }

    private IEnumerator CollectReportData(DateTime fromDate, DateTime toDate)
    {
        // The shared Common_Request object is sent as a UTF-8 JSON body attached to the GET
        // request.
        byte[] _RequestByte = new System.Text.UTF8Encoding().GetBytes(JsonConvert.SerializeObject(Static.Static_RuntimeVariable.Common_Request));
        // Only the date part reaches the service, so the time of day held in the range is dropped
        // here.
        string URL_Request = string.Format(Static.Static_ServiceVariable.ServiceURL_RetailerSaleReport, fromDate.ToString("yyyy-MM-dd") , toDate.ToString("yyyy-MM-dd"));

        using (UnityWebRequest www = UnityWebRequest.Get(URL_Request))
        {
            www.timeout = Static.Static_ServiceVariable.ServiceRequestTimeout;
            www.downloadHandler = new DownloadHandlerBuffer();
            www.uploadHandler = new UploadHandlerRaw(_RequestByte);
            www.SetRequestHeader(Static.Static_ServiceVariable.ServiceRequestContentHeader, Static.Static_ServiceVariable.ServiceRequestContentType);

            yield return www.SendWebRequest();
            {
                // A null error counts as success. Each total is summed over the returned rows and
                // formatted with two decimals, so 12.5 becomes 12.50.
                if (www.error == null)
                {
                    Models.RetailerSaleReport_Response _Response_Data = JsonConvert.DeserializeObject<Models.RetailerSaleReport_Response>(www.downloadHandler.text);
                    grid.BindDataToGrid(_Response_Data.datalist);
                    TextTotalSale.text =    _Response_Data.datalist.Sum(x => x.SalePoint).ToString("0.00");
                    TextWinPoint.text =     _Response_Data.datalist.Sum(x => x.WinPoint).ToString("0.00");
                    TextTotalClaim.text =   _Response_Data.datalist.Sum(x => x.ClaimPoint).ToString("0.00");
                    TextTotalCommi.text =   _Response_Data.datalist.Sum(x => x.Commi).ToString("0.00");
                    TextTotalOptrCommi.text = _Response_Data.datalist.Sum(x => x.ClaimCommi).ToString("0.00");
                    TextTotalNTP.text =     _Response_Data.datalist.Sum(x => x.NTP).ToString("0.00");
                    TextDateRange.text =    fromDate.ToString("dd-MM-yyyy") + " -" + Environment.NewLine + toDate.ToString("dd-MM-yyyy");
                }
                else if (www.isNetworkError)
                {
                    // Network failures use the Ethernet category, which OnSystemError_Handler
                    // answers by loading the login scene.
                    _ErrorDialog.ShowError(
                    Static.Static_FixedVariable.Error_Code_NetworkIssue,
                    Static.Static_Function.TruncateLongString(www.error, 100),
                    Assets.scripts.Utility.ErrorSeverity.Danger,
                    "Login",
                    Assets.scripts.Utility.ErrorCategory.Ethernet,
                    false);
                }
                else
                {
                    // Any other error, such as an HTTP error status, is shown as a server warning
                    // whose category makes OnSystemError_Handler reload the current scene.
                    _ErrorDialog.ShowError(
                    Static.Static_FixedVariable.Message_UnableToCollectReport,
                    Static.Static_Function.TruncateLongString(www.error, 100),
                    Assets.scripts.Utility.ErrorSeverity.Warning,
                    "Reload",
                    Assets.scripts.Utility.ErrorCategory.Server,
                    false);
                }
            }
        }
    }

    public void CloseWindow()
    {
        // Only hides the window; the stored range and the grid rows remain until the next
        // ShowReport.
        this.gameObject.SetActive(false);
    }

    public void PrintReport()
    {
        List<Models.RetailerSaleReport_Response.RetailerSaleReport> _data = grid.Data.ToList();

        // Nothing is printed when the grid has no rows or the scene has no print handler.
        if (_data == null || _data.Count < 1 || printController == null)
        {
            return;
        }
        // Totals are recomputed from the grid's rows, using the same six fields summed on screen,
        // and cast to decimal for the print handler; the printed range is whatever the last
        // ShowReport stored.
        var _totalSale = _data.Sum(x => x.SalePoint);
        var _totalWin = _data.Sum(x => x.WinPoint);
        var _totalClaim = _data.Sum(x => x.ClaimPoint);
        var _totalCommi = _data.Sum(x => x.Commi);
        var _totalOptr = _data.Sum(x => x.ClaimCommi);
        var _totalNTP = _data.Sum(x => x.NTP);


        printController.PrintReport(Static.Static_RuntimeVariable.Retailer_Data.UserName,
            _fromDate, _toDate, (decimal)_totalSale, (decimal)_totalWin, (decimal)_totalClaim, (decimal)_totalCommi,
            (decimal)_totalOptr, (decimal)_totalNTP, Static.Static_RuntimeVariable.Draw_Data.CurrentTime);
    }

    //Error Handling
    #region Error Handling
    public void OnSystemError_Handler(Assets.scripts.Utility.ErrorCategory errorCategory)
    {
        switch (errorCategory)
        {
            // Ethernet sends the user back to the login scene, while Server and Danger reload the
            // active scene by name; the remaining categories only close the dialog.
            case Assets.scripts.Utility.ErrorCategory.Ethernet:
                SceneManager.LoadScene(Static.Static_FixedVariable.SceneName_Login);
                break;
            case Assets.scripts.Utility.ErrorCategory.Server:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case Assets.scripts.Utility.ErrorCategory.Danger:
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                break;
            case Assets.scripts.Utility.ErrorCategory.Warning:
                break;
            case Assets.scripts.Utility.ErrorCategory.Printer:
                break;
            case Assets.scripts.Utility.ErrorCategory.Password:
                break;
            case Assets.scripts.Utility.ErrorCategory.Update:
                break;
            case Assets.scripts.Utility.ErrorCategory.Gift:
                break;
            case Assets.scripts.Utility.ErrorCategory.Settings:
                break;
            default:
                break;
        }
        // Runs for every category; SceneManager.LoadScene completes on a later frame, so the
        // dialog is still closed in this one.
        _ErrorDialog.CloseError();
    }

    #endregion
}
