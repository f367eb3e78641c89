/*
 * Keeps one object alive across scene loads that, every 45 seconds after a 5-second first delay,
 * sends the shared Common_Request as a JSON body to the auth-token service. When the reply's
 * balance differs from the stored retailer balance, it writes the new value and refreshes the
 * GameController's balance bar. Nothing is sent until an AuthToken is set, and failed requests are
 * simply retried on the next tick.
 */
using Assets.scripts.common;
using Assets.scripts.Common;
using Assets.scripts.Games;
using Models;
using Newtonsoft.Json;
using Static;
using System;
using System.Collections;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class AuthTokenHit : GenericSingletonClass<AuthTokenHit>
{
    #region PRIVATE CONST VARIABLES
    /// <summary>
    /// First GameObject to reach Awake; any later copy of this component destroys its own object.
    /// </summary>
    private static GameObject instance;
    #endregion

    #region MONOBEHAVIOUR CALLBACKS
    private void Start()
    {
        // The method is found by its name string, so renaming AuthTokenUpdate stops the polling
        // without a compile error.
        InvokeRepeating("AuthTokenUpdate", 5f, 45f);
    }

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(this.gameObject);
            // Returning here keeps the duplicate from also being marked DontDestroyOnLoad.
            return;
        }
        else
        {
            instance = this.gameObject;
        }
        DontDestroyOnLoad(this.transform.gameObject);

    }
    #endregion

    /// <summary>
    /// Started through InvokeRepeating, it hands the work to a coroutine so the request can be
    /// awaited with yield.
    /// </summary>
    private void AuthTokenUpdate()
    {
        StartCoroutine(AuthTokenUpdateApi());
    }

    private IEnumerator AuthTokenUpdateApi()
    {
        if (!string.IsNullOrEmpty(Static_RuntimeVariable.Common_Request.AuthToken))
        {
            var dealerID = Static_RuntimeVariable.Common_Request.RetailerID;

            var bodyRaw = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Static_RuntimeVariable.Common_Request));

            string uri = Static_ServiceVariable.ServiceURL_AuthTokenHit;

            // A GET request that still carries the serialized request as a raw body; the using
            // block disposes the request once the coroutine resumes past it.
            using (UnityWebRequest www = UnityWebRequest.Get(uri))
            {
                www.timeout = Static_ServiceVariable.ServiceRequestTimeout;

                www.downloadHandler = new DownloadHandlerBuffer();
                www.uploadHandler = new UploadHandlerRaw(bodyRaw);

                www.SetRequestHeader(Static_ServiceVariable.ServiceRequestContentHeader, Static_ServiceVariable.ServiceRequestContentType);

                // Request and wait for the desired page.
                yield return www.SendWebRequest();

                // On a network or HTTP error nothing changes, and the next 45-second tick tries
                // again.
                if (www.error == null)
                {
                    var response = JsonConvert.DeserializeObject<ResponseBase>(www.downloadHandler.text);

                    Debug.Log("Auth token hit : " + DateTime.Now.ToString());

                    // For example, a stored balance of 100 and a response of 120 lead to an
                    // update, while 120 and 120 do nothing.
                    if (response != null && decimal.Equals(response.Common_Balance, Static_RuntimeVariable.Retailer_Data.Balance) == false)
                    {
                        GameController _GameController = FindObjectOfType<GameController>();
                        // With no GameController or with input locked, the new balance is not
                        // stored, so the next poll sees the same difference and tries again.
                        if (_GameController != null && Static_RuntimeVariable.LockUserInput == false)
                        {
                            Static_RuntimeVariable.Retailer_Data.Balance = response.Common_Balance;

                            // The sum of all card quantities is passed as the total bet when the
                            // balance bar is redrawn.
                            var TotalBet = _GameController._CardList.Sum(x => x.Quantity);

                            _GameController._HealthBar.RefreshBalance(TotalBet);
                            _GameController._PopupMessageBox.ShowPopup(Static_FixedVariable.Message_BalanceUpdated, Assets.scripts.Utility.ErrorSeverity.Success);
                        }
                    }
                }
            }

        }
    }
}
