/*
 * Turns one bettable item on a board into a clickable counter. A left click adds the selected chip
 * value to Quantity, a right click removes it, and a long press or erase mode clears it. Each
 * change is held between the per-ChanceType minimum and maximum from Static_SettingsVariable,
 * shown through the count text, the animator's PlayCount, the label position and colour, and the
 * chip sprite, and then reported through Quantity_Changed. A pointer press schedules OnLongPress,
 * while release or exit cancels it. SetQuantity and SetQuantityExclMin let other code set the
 * amount directly, and the hover popup shows Quantity times PopupMultiply.
 */
using Assets.scripts.Games;
using Assets.scripts.Utility;
using Static;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.scripts.Common
{
    /// <summary>
    /// Unity adds an AudioSource and an Animator if they are missing, so the GetComponent calls in
    /// Start find them.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(Animator))]
    public class PlayCards : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
    {
        [SerializeField]
        public string Item;
        /// <summary>
        /// Only this class writes Quantity. SetQuantityInternal turns negative input into 0, but
        /// the click path adds SelectedChip without that check.
        /// </summary>
        public int Quantity { get; private set; }
        [SerializeField]
        public int RowPosition;
        [SerializeField]
        public int ColPosition;
        [SerializeField]
        public popupScript popupMsg;
        [SerializeField]
        public Text txtCount;
        [SerializeField]
        public Text txtItem;
        [SerializeField]
        public float ItemPaddingUpward;
        [SerializeField]
        public float ItemPaddingLeft;
        [SerializeField]
        public int TabLocation;

        [SerializeField]
        public AudioClip clipClick;
        [SerializeField]
        public AudioClip clipRightClick;
        [SerializeField]
        public string customTag;
        [SerializeField]
        public bool ChangeItemTextColor = false; //Added to change text color

        /// <summary>
        /// Chooses which pair of minimum and maximum limits applies when a quantity is checked.
        /// </summary>
        [SerializeField]
        public int ChanceType = 1;
        [SerializeField]
        public bool ShowWinnerAnimation = true; //this will enable/disable winner animation
        [SerializeField]
        public bool ShowResultAnimation = true; //this will enable/disable result animation
        /// <summary>
        /// When left empty, hovering fires no animator trigger.
        /// </summary>
        [SerializeField]
        private string HoverAnmTrigger = string.Empty; //this will trigger anmiation on hover
        private Animator m_Animator;
        private AudioSource audioSource;
        [SerializeField]
        public bool RestrictToSingleItem = false;
        public UnityEvent Quantity_Changed;
        /// <summary>
        /// Captured in Start and restored whenever the quantity returns to zero.
        /// </summary>
        private Vector3 ItemBeginPosition;
        /// <summary>
        /// A value of zero or less turns the hover popup off entirely.
        /// </summary>
        [SerializeField] private int PopupMultiply; //this will be used to hold wagering amount multiply detail
        [SerializeField] private GameObject PopupMultiplyObject; //popup showing the multiplied total
        private GameController maincontroller;
        /// <summary>
        /// Expects seven sprites, ordered from the largest amount threshold (index 0) to the
        /// smallest (index 6).
        /// </summary>
        [SerializeField] private Sprite[] ChipListLargeToSmall7;
        /// <summary>
        /// Set by OnLongPress so that the following pointer-up is not counted again as an ordinary
        /// click.
        /// </summary>
        private bool held = false;
        private float holdTime = .5f; //This is time required for a long press

        #region UNITY

        // Use this for initialization
        void Start()
        {
            m_Animator = gameObject.GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
            maincontroller = FindObjectOfType<GameController>();

            if (txtItem != null)
            {
                txtItem.text = Item;
                // The label's starting position is recorded only when txtItem is assigned, which
                // is also the only case where it is moved later.
                ItemBeginPosition = txtItem.transform.localPosition;
            }
        }

        private void OnEnable()
        {
            // Pushes the current amount back into the animator when the object is enabled again.
            // On the first enable this runs before Start, so m_Animator is still null and the call
            // is skipped.
            if (Quantity > 0)
            {
                m_Animator?.SetInteger("PlayCount", Quantity);
            }
        }


        #endregion UNITY

        #region AnimatorProperties
        public void Animate_Winner()
        {
            if (ShowWinnerAnimation)
            {
                m_Animator?.SetTrigger("Winner");
            }
        }
        public void Animate_Result()
        {
            if (ShowResultAnimation)
            {
                m_Animator?.SetTrigger("Result");
            }
        }
        /// <summary>
        /// Clears only a pending Click trigger. PlayCount and the other triggers stay as they are.
        /// </summary>
        public void Animate_ClearAll()
        {
            m_Animator?.ResetTrigger("Click");
        }

        #endregion AnimatorProperties

        #region PublicSetQuantityMethods
        /// <summary>
        /// Skips the minimum check. With a minimum of 5, a value of 3 stays 3, while the maximum
        /// check still applies.
        /// </summary>
        public void SetQuantityExclMin(int _qty)
        {
            SetQuantityInternal(_qty, true);
        }

        public void SetQuantity(int _qty)
        {
            SetQuantityInternal(_qty, false);
        }
        #endregion PublicSetQuantityMethods

        #region PrivateMethods
        /// <summary>
        /// Worked example with max 100 and min 10: 150 becomes 100 with a LimitExceeded popup, 4
        /// becomes 0 with a LimitLow popup, and -3 becomes 0 silently. No sound plays and
        /// Quantity_Changed is not raised here. popupMsg and txtCount must be assigned.
        /// </summary>
        private void SetQuantityInternal(int _qty, bool skipMin)
        {
            this.Quantity = _qty < 0 ? 0 : _qty;

            if (Quantity > Static_SettingsVariable.MaxBetQuantiy(ChanceType))
            {
                Quantity = Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                popupMsg.ShowPopup($"{Static_FixedVariable.Message_LimitExceeded}", ErrorSeverity.Warning);
            }

            if (!skipMin && Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
            {
                Quantity = 0;
                popupMsg.ShowPopup($"{Static_FixedVariable.Message_LimitLow}", ErrorSeverity.Warning);
            }

            if (Quantity == 0)
            {
                // The label only moves when ItemPaddingUpward is non-zero. ItemPaddingLeft alone
                // never moves it.
                if (txtItem != null && ItemPaddingUpward != 0 && Quantity == 0)
                {
                    txtItem.transform.localPosition = ItemBeginPosition;
                }
                if (txtItem != null && ChangeItemTextColor)
                {
                    txtItem.color = Color.black;
                }
            }
            else
            {
                if (txtItem != null && ItemPaddingUpward != 0 && Quantity != 0)
                {
                    txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x + ItemPaddingLeft, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);
                }
                if (txtItem != null && ChangeItemTextColor)
                {
                    txtItem.color = Color.white;
                }
            }

            // Drops any pending Winner or Result trigger, so a highlight is not played after the
            // amount has changed.
            if (ShowWinnerAnimation)
            {
                m_Animator?.ResetTrigger("Winner");
            }
            if (ShowResultAnimation)
            {
                m_Animator?.ResetTrigger("Result");
            }

            txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
            m_Animator?.SetInteger("PlayCount", Quantity);

            // The Card_Joker and Card_12Twist game types keep their chip sprite unchanged.
            if (Static_RuntimeVariable.SelectedGameType != GameType.Card_Joker && Static_RuntimeVariable.SelectedGameType != GameType.Card_12Twist)
            {
                ChipChangeWithQnty();
            }
        }

        //using this method we change the ChipImage with according to Total quanity.
        void ChipChangeWithQnty()
        {
            // Picks a sprite by threshold. For example, 75 selects index 2 (at least 50), and 0 or
            // 1 falls through to index 6. The Image is looked up on txtCount or its parents, and
            // if none is found nothing changes.
            if (ChipListLargeToSmall7 != null)
            {
                var img = txtCount.GetComponentInParent<Image>();
                if (img == null) { return; }
                if (Quantity >= 500)
                {
                    img.sprite = ChipListLargeToSmall7[0];
                }
                else if (Quantity >= 100)
                {
                    img.sprite = ChipListLargeToSmall7[1];
                }
                else if (Quantity >= 50)
                {
                    img.sprite = ChipListLargeToSmall7[2];
                }
                else if (Quantity >= 10)
                {
                    img.sprite = ChipListLargeToSmall7[3];
                }
                else if (Quantity >= 5)
                {
                    img.sprite = ChipListLargeToSmall7[4];
                }
                else if (Quantity >= 2)
                {
                    img.sprite = ChipListLargeToSmall7[05];
                }
                else
                {
                    img.sprite = ChipListLargeToSmall7[6];
                }
            }
        }
        #endregion PrivateMethods

        #region PointerActions

        //Invoked by Unity
        public void OnPointerDown(PointerEventData eventData)
        {
            // Each new press starts as a non-long press and schedules OnLongPress to run holdTime
            // seconds later.
            held = false;
            Invoke("OnLongPress", holdTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            CancelInvoke("OnLongPress");
            // A release over no object, or over one without a parent, is not over the popup.
            if (PopupMultiplyObject != null && (eventData.pointerEnter == PopupMultiplyObject || eventData.pointerEnter?.transform.parent?.gameObject == PopupMultiplyObject))
            {
                // Releasing over the multiply popup, or over one of its direct children, does
                // nothing.
                return;
            }
            if (!held)
            {
                // The middle button matches neither branch in ClickEvent. It only reaches the
                // popup refresh, the sprite update and the final Quantity_Changed.
                ClickEvent(eventData.button, false);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            CancelInvoke("OnLongPress");
            // Hides the popup that OnPointerEnter opened.
            if (PopupMultiply > 0 && PopupMultiplyObject != null && PopupMultiplyObject.activeInHierarchy)
            {
                PopupMultiplyObject.SetActive(false);
            }
        }


        /// <summary>
        /// Sends a left-button click with longPress set. Both the add branch and the clear branch
        /// run, so Quantity 10 with chip 5 briefly becomes 15 and then ends at 0.
        /// </summary>
        void OnLongPress()
        {
            held = true;
            ClickEvent(PointerEventData.InputButton.Left, longPress: true);
        }


        void ClickEvent(PointerEventData.InputButton btn, bool longPress = false)
        {
            // While input is locked, nothing changes, no sound plays and no event is raised.
            if (Static_RuntimeVariable.LockUserInput)
            {
                return;
            }

            if (btn == PointerEventData.InputButton.Left)
            {
                // Other cards are cleared before this card's amount grows.
                SingleItemRestrict();

                Quantity = Quantity + Static_RuntimeVariable.SelectedChip;

                if (Quantity > Static_SettingsVariable.MaxBetQuantiy(ChanceType))
                {
                    Quantity = Static_SettingsVariable.MaxBetQuantiy(ChanceType);
                    popupMsg.ShowPopup($"{Static_FixedVariable.Message_LimitExceeded}", ErrorSeverity.Warning);
                }
                // Worked example with a minimum of 10 and chip 5: a card starting at 0 reaches 5
                // and is reset to 0 with a warning, so a chip below the minimum cannot open a bet.
                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                    popupMsg.ShowPopup($"{Static_FixedVariable.Message_LimitLow}", ErrorSeverity.Warning);
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipClick);

                if (txtItem != null && ItemPaddingUpward != 0 && Quantity != 0)
                {
                    txtItem.transform.localPosition = new Vector3(ItemBeginPosition.x + ItemPaddingLeft, ItemBeginPosition.y + ItemPaddingUpward, ItemBeginPosition.z);
                }
                if (txtItem != null && ChangeItemTextColor && Quantity != 0)
                {
                    txtItem.color = Color.white;
                }
                Quantity_Changed.Invoke();
            }

            if (btn == PointerEventData.InputButton.Right)
            {
                if (Quantity > 0)
                {
                    // The clamp keeps subtraction from going below zero. Quantity 3 with chip 5
                    // removes 3 and ends at 0.
                    Quantity = Quantity - Mathf.Clamp(Static_RuntimeVariable.SelectedChip, 0, Quantity);
                }
                // An amount that falls below the minimum is dropped to zero without a popup.
                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipRightClick);

                if (txtItem != null && ItemPaddingUpward != 0 && Quantity == 0)
                {
                    txtItem.transform.localPosition = ItemBeginPosition;
                }
                if (txtItem != null && ChangeItemTextColor && Quantity == 0)
                {
                    txtItem.color = Color.black;
                }
                Quantity_Changed.Invoke();
            }

            // The && binds before the ||, so this branch runs for (left click in erase mode) or
            // for any long press. In erase mode the add branch has already run before the clear.
            if (btn == PointerEventData.InputButton.Left && Static_RuntimeVariable.EraseModeEnabled || longPress)
            {
                if (Quantity > 0)
                {
                    Quantity = 0;
                }
                if (Quantity > 0 && Quantity < Static_SettingsVariable.MinBetQuantiy(ChanceType))
                {
                    Quantity = 0;
                }

                txtCount.text = Quantity == 0 ? "" : Quantity.ToString();
                m_Animator?.SetInteger("PlayCount", Quantity);
                audioSource.PlayOneShot(clipRightClick);

                if (txtItem != null && ItemPaddingUpward != 0)
                {
                    txtItem.transform.localPosition = ItemBeginPosition;
                }
                if (txtItem != null && ChangeItemTextColor)
                {
                    txtItem.color = Color.black;
                }
                Quantity_Changed.Invoke();
            }

            // Refreshes the popup from its active Text children, which must number at least three
            // and are taken in hierarchy order. For example, Quantity 12 with PopupMultiply 10
            // shows 120.
            if (PopupMultiply > 0 && PopupMultiplyObject != null)
            {
                PopupMultiplyObject.GetComponentsInChildren<Text>()[0].text = "Total Play";
                PopupMultiplyObject.GetComponentsInChildren<Text>()[1].text = Quantity.ToString();
                PopupMultiplyObject.GetComponentsInChildren<Text>()[2].text = (Quantity * PopupMultiply).ToString();
            }


            if (Static_RuntimeVariable.SelectedGameType != GameType.Card_Joker && Static_RuntimeVariable.SelectedGameType != GameType.Card_12Twist)
            {
                ChipChangeWithQnty();
            }

            // Listeners are called again here, in addition to the call inside whichever branch
            // ran.
            Quantity_Changed.Invoke();

        }

        /// <summary>
        /// Matches cards by their Item string, so cards sharing this Item are kept. The other cards
        /// are cleared through SetQuantity, which resets their display but does not raise their
        /// Quantity_Changed. FindObjectsOfType returns only active cards.
        /// </summary>
        private void SingleItemRestrict()
        {
            if (!RestrictToSingleItem)
            {
                return;
            }

            PlayCards[] cards = FindObjectsOfType<PlayCards>();

            if (cards != null)
            {
                cards.Where(x => x.Quantity > 0
                && x.Item != Item).ToList()
                    .ForEach(x =>
                    {
                        x.SetQuantity(0);
                    });
            }
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!string.IsNullOrEmpty(HoverAnmTrigger))
            {
                m_Animator?.SetTrigger(HoverAnmTrigger);
            }

            // The popup is filled and shown only when it is not already visible. This lookup
            // includes inactive Text children because the popup may still be hidden.
            if (PopupMultiply > 0 && PopupMultiplyObject != null && !PopupMultiplyObject.activeInHierarchy)
            {
                PopupMultiplyObject.GetComponentsInChildren<Text>(true)[0].text = "Total Play";
                PopupMultiplyObject.GetComponentsInChildren<Text>(true)[1].text = Quantity.ToString();
                PopupMultiplyObject.GetComponentsInChildren<Text>(true)[2].text = (Quantity * PopupMultiply).ToString();
                PopupMultiplyObject.SetActive(true);
            }
        }
        #endregion PointerActions

    }
}
