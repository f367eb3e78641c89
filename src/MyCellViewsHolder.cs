/*
 * View holder for one draw-time cell. CollectViews finds the Selected toggle, DrawTime text and
 * background image by child name, UpdateViews writes a row model into them, and UpdateColor
 * repaints only the background.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using DrawTimeList = Models.DrawTimeList_Response.DrawTimeList;
using UnityEngine;
using UnityEngine.UI;

public class MyCellViewsHolder : CellViewsHolder
{
    private Color colorRow = new Color(0f, 0.5f, 0.3f, 1f);
    private Color colorSelected = new Color(0.5f, 0.05f, 0f, 1f);
    
    public Text DrawTime;
    public Toggle Selected;

    public Image background;

    public override void CollectViews()
    {
        base.CollectViews();

        // The children must carry exactly these names; otherwise Find returns null and the call
        // throws.
        Selected = views.Find("Selected").GetComponent<Toggle>();
        DrawTime = views.Find("DrawTime").GetComponent<Text>();
        background = views.Find("background").GetComponent<Image>();
    }

    public void UpdateViews(DrawTimeList model)
    {
        // Formats as 12-hour time with a designator, so 14:05 shows as 02:05 PM under an English
        // culture.
        DrawTime.text = model.DrawTime.ToString("hh:mm tt");

        // Assigning isOn fires any onValueChanged listeners, including the one the adapter adds.
        Selected.isOn = model.IsSelected;

        background.color = model.IsSelected ? colorSelected : colorRow;
    }

    public void UpdateColor(DrawTimeList model)
    {
        background.color = model.IsSelected ? colorSelected : colorRow;
    }
}
