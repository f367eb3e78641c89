using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows the panel of the chosen tab, hides the others and raises OnTabChanged.
/// </summary>
public class TabController : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> TabPanels;

    public UnityEvent OnTabChanged;

    [HideInInspector]
    public int selectedIndex = 0;

    public void ButtonMouseClick(int index)
    {
        selectedIndex = index;
        for (int i = 0; i < TabPanels.Count; i++)
        {
            TabPanels[i].SetActive(i == index);
        }
        OnTabChanged.Invoke();
    }
}
