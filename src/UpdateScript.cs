/*
 * Launches the external updater executable from the working directory on start, after showing a
 * wait message, or shows an error text if it is absent; also offers quitting and opening an APK
 * download link.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Diagnostics;
using Static;

public class UpdateScript : MonoBehaviour
{

    [SerializeField] public Text textInfo;
    void Start()
    {
        textInfo.text = Static_FixedVariable.Message_PleaseWait;
        RunUpdaterApp();
    }

    private void RunUpdaterApp()
    {
        // Resolved against the process's current working directory, not the executable's folder.
        string updaterAtPath = Path.Combine(System.Environment.CurrentDirectory, Static_BrandVariable.UpdaterName);

        if (File.Exists(updaterAtPath))
        {
            System.Diagnostics.Process.Start(updaterAtPath);
        }
        else
        {
            textInfo.text = Static_FixedVariable.Error_Code_UpdaterMissing;
        }

    }

    private IEnumerator OpenAPKLink()
    {
        string ApkName = Static_BrandVariable.ApkName;

        Application.OpenURL(Static_ServiceVariable.DownloadURL_APK + ApkName);

        yield return null;
    }

    public void CloseApplication()
    {
        Application.Quit();
    }
}
