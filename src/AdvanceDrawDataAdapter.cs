/*
 * Grid adapter that holds the advance draw rows in a data helper created in Start, fills cells
 * from it and caps how many rows are selected. Each cell's toggle calls OnSelectionChanged, which
 * updates the row's IsSelected, undoes a new check once the cap is reached, raises
 * SelectionChanged and recolors the cell. SetSelection and ClearSelection change IsSelected on the
 * data directly and notify the helper without refreshing visible cells.
 */
using DrawTimeList = Models.DrawTimeList_Response.DrawTimeList;
using System.Collections.Generic;
using System.Linq;
using Com.TheFallenGames.OSA.Core;
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using Com.TheFallenGames.OSA.DataHelpers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AdvanceDrawDataAdapter : GridAdapter<GridParams, MyCellViewsHolder>
{
    public SimpleDataHelper<DrawTimeList> Data { get; private set; }

    public int MaxSelectCount = 20;

    [SerializeField] public UnityEvent SelectionChanged;

    public void BindDataToGrid(List<DrawTimeList> newItems)
    {
        // Data is null until Start runs, so binding before then does nothing.
        if (Data == null) return;

        Data.List.Clear();
        Data.List.AddRange(newItems);
        Data.NotifyListChangedExternally(refreshVisible: false);
    }

    protected override void Start()
    {
        Data = new SimpleDataHelper<DrawTimeList>(this, enableChangeStack: true);
        base.Start();
    }

    protected override void OnCellViewsHolderCreated(MyCellViewsHolder cellVH, CellGroupViewsHolder<MyCellViewsHolder> cellGroup)
    {
        base.OnCellViewsHolderCreated(cellVH, cellGroup);
        // The handler receives the holder rather than an index, so it reads the holder's current
        // ItemIndex, which changes as cells are recycled.
        cellVH.Selected.onValueChanged.AddListener(_ => this.OnSelectionChanged(cellVH));
    }

    protected override void UpdateCellViewsHolder(MyCellViewsHolder viewsHolder)
    {
        var model = Data[viewsHolder.ItemIndex];
        viewsHolder.UpdateViews(model);
    }

    private void OnSelectionChanged(MyCellViewsHolder cellVH)
    {
        var model = Data[cellVH.ItemIndex];

        if (cellVH.Selected.isOn)
        {
            // Counts selected rows across the whole list. With a cap of 20 and 20 rows selected,
            // checking a new row turns its toggle back off. That re-enters this handler through
            // the else branch, which keeps the row unselected.
            if (Data.List.Where(x => x.IsSelected).ToList().Count >= MaxSelectCount)
            {
                if (!model.IsSelected)
                {
                    cellVH.Selected.isOn = false;
                }
            }
            else
            {
                model.IsSelected = true;
            }
        }
        else
        {
            model.IsSelected = false;
        }

        // Raised on every toggle change, including rejected ones.
        SelectionChanged?.Invoke();

        cellVH.UpdateColor(model);
    }

    public void SetSelection(int count)
    {
        // Clears all selections first, then selects the first count rows; a count larger than the
        // list is clipped to its length.
        foreach (var dt in Data.Where(x => x.IsSelected).ToList())
        {
            dt.IsSelected = false;
        }
        
        for (int i = 0; i < count && i < Data.List.Count; i++)
        {
            Data[i].IsSelected = true;
        }

        Data.NotifyListChangedExternally(refreshVisible: false);
    }

    public void ClearSelection()
    {
        foreach (var dt in Data.Where(x=>x.IsSelected).ToList())
        {
            dt.IsSelected = false;
        }
        Data.NotifyListChangedExternally(refreshVisible: false);
    }
}
