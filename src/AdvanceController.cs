/*
 * Loads advance draw times into a shared runtime cache and shows the matching ones in the grid
 * adapter. The draw-time-list service is called only when the cache is empty; otherwise entries
 * older than the current draw are pruned. Rows for the current game type that fall after the
 * current draw are then bound to the grid. Selection counts are read back from the adapter's data
 * and published to a shared runtime count and a text label. Reset and confirm both ask a
 * GameController in the scene to refresh its total and then hide this panel.
 */
using System.Collections;
using System.Linq;
using Assets.scripts.Games;
using Models;
using DrawTimeList = Models.DrawTimeList_Response.DrawTimeList;
using Newtonsoft.Json;
using Static;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AdvanceController : MonoBehaviour
{
    [SerializeField] private AdvanceDrawDataAdapter dataGrid;
    [SerializeField] private Text _CountText;

    /// <summary>
    /// Copied into the adapter once in Start, where it caps how many rows can be checked.
    /// </summary>
    [SerializeField] private int MaxSelectCount = 20;
    // Start is called before the first frame update
    void Start()
    {
        if (dataGrid != null)
        {
            dataGrid.MaxSelectCount = MaxSelectCount;
        }
    }

    /// <summary>
    /// Returns only rows that are selected, belong to the current game type and are later than
    /// CurrentTime, so selections left on other-game or past rows are not counted.
    /// </summary>
    public System.Collections.Generic.List<DrawTimeList> SelectedAdvance
    {
        get
        {
            return dataGrid.Data.Where(x =>
                x.IsSelected && x.GameTypeID == Static_RuntimeVariable.Common_Request.GameTypeID &&
                x.DrawTime > Static_RuntimeVariable.Draw_Data.CurrentTime).ToList();
        }
    }

    public IEnumerator RetrieveAdvanceDraw()
    {
        // Yields once so the rest runs at the end of the current frame.
        yield return new WaitForEndOfFrame();

        // An empty cache triggers a service call; a non-empty cache is only pruned.
        if (Static_RuntimeVariable.AdvanceDrawData.Count < 1)
        {
            // The request body is the shared common request serialized as JSON.
            byte[] bodyRaw = System.Text.UTF8Encoding.UTF8.GetBytes(
                JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

            string url = Static_ServiceVariable.ServiceURL_DrawTimeList;

            // request
            using (UnityWebRequest www = UnityWebRequest.Get(url))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;
                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader,
                    Static_ServiceVariable.ServiceRequestContentType);

                yield return www.SendWebRequest();

                // On a transport error or a false Status the cache is not replaced, so an empty
                // cache leaves the grid bound to an empty list.
                if (www.error == null)
                {
                    DrawTimeList_Response response =
                        JsonConvert.DeserializeObject<DrawTimeList_Response>(www.downloadHandler.text);
                    if (response.Status)
                    {
                        Static_RuntimeVariable.AdvanceDrawData = response.Datalist;
                    }
                }
            }
        }
        else
        {
            // Removes entries earlier than the current draw time. An entry exactly at the draw
            // time stays cached but is still left out of the grid by the strict comparison below.
            Static_RuntimeVariable.AdvanceDrawData.RemoveAll(x =>
                x.DrawTime < Static_RuntimeVariable.Draw_Data.DrawTime);
        }

        // Binds a filtered copy. For example, with cached game types 1 and 2, current type 1 and
        // draw time 10:00, only type-1 rows after 10:00 are shown.
        dataGrid.BindDataToGrid(Static_RuntimeVariable.AdvanceDrawData.Where(x =>
            x.GameTypeID == Static_RuntimeVariable.Common_Request.GameTypeID &&
            x.DrawTime > Static_RuntimeVariable.Draw_Data.DrawTime).ToList());
    }

    public void CountChanged()
    {
        // Stores the count in the shared variable first, and the label then shows that stored
        // value.
        Static_RuntimeVariable.AdvanceSelectedCount = SelectedAdvance.Count;
        _CountText.text = Static_RuntimeVariable.AdvanceSelectedCount.ToString();
    }

    public void SetSelection(int count)
    {
        dataGrid.SetSelection(count);
    }

    public void ResetAdvance()
    {
        
        // Exceptions from clearing are swallowed so the total is still refreshed and the panel
        // still hides.
        try
        {
          dataGrid.ClearSelection();
        }
        catch (System.Exception)
        {
            
        }
        
        UpdateTotalText();
        this.gameObject.SetActive(false);
    }

    public void ConfirmAdvanceSelection()
    {
        UpdateTotalText();
        this.gameObject.SetActive(false);
    }

    public void RefreshData()
    {
        StartCoroutine(RetrieveAdvanceDraw());
    }

    private void UpdateTotalText()
    {
        // Does nothing when no GameController exists in the scene.
        var game = FindObjectOfType<GameController>();

        if (game != null)
        {
            game.UpdateTotalText();
        }
    }
}
