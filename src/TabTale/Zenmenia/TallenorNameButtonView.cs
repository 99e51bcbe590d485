/*
 * A named button. Taps, the back key and HandleCommonNameButtonSignal all lead to OnButtonClicked.
 * OnButtonClicked can toggle the sprite, invokes targetEvent when enabled, and always sends
 * selfButtonName on GameCommonNameButtonSignal. OnRegister blocks clicks for disableButtonTime and
 * can schedule an automatic click after autoWorkTime. OnUnRegister removes listeners by checking
 * the same flags that OnRegister checked to add them. Changing handleNameSignal or
 * handleBackButton while registered would leave a listener attached or try to remove one that was
 * never added.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using strange.extensions.signal.impl;
using UnityEngine.UI;
using TabTale;
using TabTale.Zenmenia;

namespace TabTale.Zenmenia
{
    /// <summary>
    /// Carries a button name. Every registered TallenorNameButtonView with handleNameSignal set and a
    /// matching selfButtonName clicks itself when it arrives.
    /// </summary>
    public class HandleCommonNameButtonSignal : Signal<string>
    {

    }

    public class TallenorNameButtonView : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBackButtonListener
    {

        [Inject]
        public BackButtonService backButtonService { get; set; }
        [Inject]
        public GameCommonNameButtonSignal nameButtonSignal { get; set; }
        [Inject]
        public HandleCommonNameButtonSignal handleNameButtonSignal { get; set; }
        [Inject]
        public SoundManager soundManager { get; set; }
        public bool enableButton = true;
        [SerializeField]
        bool handleBackButton = false;
        public bool handleEvents = false;
        public UnityEvent targetEvent;
        public bool handleClick = true;
        public bool handleScale = true;
        public bool handleNameSignal = false;
        public Vector3 toScale = Vector3.one * 1.1f;
        Vector3 fromScale = Vector3.one;
        [SerializeField]
        string selfButtonName = "NoName";
        public bool handleImage;
        public Sprite toSprite;
        Sprite recordSprite;
        Image selfImage;

        public bool isOn;

        public float disableButtonTime;
        public bool autoWorkClick;
        public float autoWorkTime = 5;

        protected override void OnRegister()
        {
            base.OnRegister();
            // The scale is captured at registration, so pointer-up restores the scale the object
            // had then, not Vector3.one.
            fromScale = transform.localScale;
            selfImage = GetComponent<Image>();
            // recordSprite is the original sprite that SetSpriteStatus(false) restores.
            recordSprite = selfImage == null ? null : selfImage.sprite;
            SetSpriteStatus(isOn);
            if (handleNameSignal)
            {
                handleNameButtonSignal.AddListener(HandleNameButtonEvent);
            }
            if (handleBackButton)
            {
                SubscribeToBackButtonEvent();
            }
            // Clicks stay ignored until ResumeButtonClick fires, even when disableButtonTime is 0.
            enableButton = false;
            Invoke("ResumeButtonClick", disableButtonTime);
            if (autoWorkClick)
            {
                // The automatic click goes through OnButtonClicked's enableButton check, so it is
                // dropped if autoWorkTime is shorter than disableButtonTime.
                Invoke("AutoButtonClick", autoWorkTime);
            }

        }

        protected override void OnUnRegister()
        {
            if (autoWorkClick)
            {
                // CancelInvoke stops every pending invoke on this component, ResumeButtonClick
                // included, but it runs only when autoWorkClick is set.
                CancelInvoke();
            }
            if (handleNameSignal)
            {
                handleNameButtonSignal.RemoveListener(HandleNameButtonEvent);
            }
            if (handleBackButton)
            {
                UnSubscribeFromBackButtonEvent();
            }
            base.OnUnRegister();
        }

        void ResumeButtonClick()
        {
            enableButton = true;
        }

        void AutoButtonClick()
        {
            if (handleClick)
            {
                OnButtonClicked();
            }
        }

        void SetSpriteStatus(bool pStatus)
        {
            if (selfImage == null)
            {
                return;
            }
            Sprite targetSprite = pStatus ? toSprite : recordSprite;
            selfImage.sprite = targetSprite;
        }
        #region custom
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!enableButton)
            {
                return;
            }
            if (handleClick)
            {
                // Cancels the pending automatic click, so a manual tap is not followed by a second
                // click. enableButton is already true at this point, so losing ResumeButtonClick
                // does no harm.
                CancelInvoke();
                OnButtonClicked();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!enableButton)
            {
                return;
            }
            if (handleClick && handleScale)
            {
                transform.localScale = toScale;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!enableButton)
            {
                return;
            }
            if (handleClick && handleScale)
            {
                transform.localScale = fromScale;
            }
        }

        public void OnButtonClicked()
        {
            if (!enableButton)
            {
                return;
            }
            if (handleImage)
            {
                // isOn flips only when handleImage is set; SetSpriteStatus then shows toSprite
                // when isOn is true and recordSprite when it is false.
                isOn = !isOn;
                SetSpriteStatus(isOn);
            }
            if (handleEvents)
            {
                targetEvent.Invoke();
            }
            // The name is sent on every enabled click, whether or not handleEvents is set.
            nameButtonSignal.Dispatch(selfButtonName);
        }

        void HandleNameButtonEvent(string pTargetButtonName)
        {
            if (string.IsNullOrEmpty(pTargetButtonName))
            {
                return;
            }
            if (selfButtonName == pTargetButtonName)
            {
                OnButtonClicked();
            }
        }

        public void SubscribeToBackButtonEvent()
        {
            backButtonService.AddListener(this);
        }

        public void UnSubscribeFromBackButtonEvent()
        {
            backButtonService.RemoveListener(this);
        }

        /// <summary>
        /// Unlike a tap, this ignores handleClick, and it reports the press as handled even when
        /// enableButton is false and the click is skipped.
        /// </summary>
        public bool HandleBackButtonPress()
        {
            OnButtonClicked();
            return true;
        }

        #endregion

    }
}
