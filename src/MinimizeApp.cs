/*
 * Minimizes the application's window when this UI element is clicked, through direct calls into
 * the Windows user32 API.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MinimizeApp : MonoBehaviour, IPointerClickHandler
{

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hwnd, int nCmdShow);

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    public void OnPointerClick(PointerEventData eventData)
    {
        // 2 is SW_SHOWMINIMIZED.
        ShowWindow(GetActiveWindow(), 2);
    }
}
