using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZalbeTro.GameManager
{
    /// <summary>
    /// Компонент управления элементом UI для WindowManager.  К нему обращаются
    /// методы Show и Hide, что бы анимировать показ скрытие, и вынести добавить
    /// события показа/скрытия. Настраивается сижеющим компонентом.<br />
    /// Для реализации своего окна - наслдедуйтесь от этого компонента.  В
    /// наследнике можно подписыватся на события показа/скрытия. Что бы предотвратить
    /// этот класс от показа/скрытия - выключите его.
    /// </summary>
    public class Window : SerializedMonoBehaviour
    {
        /// <summary>
        /// Тип окна необходим для того, чтобы можно было открывать и закрывать
        /// окна по этому типу в WindowManager.Show(WindowType, bool)
        /// </summary>
        public WindowType windowType;

        /// <summary>
        /// RectTransform элема окна, который будет анимироватся. Можно вместо
        /// одного элемента использовать корневых элемент innerWrapper,
        /// в котором все элементы.
        /// </summary>
        [Header("Анимации")]
        public RectTransform animRect;

        /// <summary>
        /// Тип анимации окна при открытии.
        /// </summary>
        public AnimTypeShow animShow;

        /// <summary>
        /// Тип анимации окна при закрытии.
        /// </summary>
        public AnimTypeHide animHide;

        /// <summary>
        /// Событие вызывается, когда окно открывается и заканчилась анимация.
        /// Можно использовать для обновления всех данных в окне или для анализа/
        /// статистики. Можно подписаться в наследнике Window.
        /// </summary>
        [Header("События")]
        public UnityEvent onShow;

        /// <summary>
        /// Событие вызывается, когда окно начинает закрываться.
        /// Можно использовать для обновления всех данных в окне или для анализа/
        /// статистики. Можно подписаться в наследнике Window.
        /// </summary>
        public UnityEvent onHide;
        /// <summary>
        /// The durations are in unscaled seconds and are shared by the fade and by the scale or
        /// slide tween.
        /// </summary>
        public float showDuration = 0.4f;
        public float hideDuration = 0.4f; 
        
        [DictionaryDrawerSettings(DisplayMode = DictionaryDisplayOptions.OneLine)]
        public Dictionary<GameButtons, Button> buttons;
        /// <summary>
        /// Изначальная позиция окна. Заполняестя после
        /// вызова метода Initialize()
        /// </summary>
        private Vector2 startPos;

        /// <summary>
        /// Заполняется в момент вызова Initialize().  Ссылка на
        /// Каждое окно должно иметь CanvasGroup - что бы была возможность
        /// отключать окно
        /// </summary>
        private CanvasGroup canvasGroup;

        /// <summary>
        /// Было ли окно уже инициализировано.
        /// </summary>
        private bool isInit;

        /// <summary>
        /// Изначальный порядок в коллекции
        /// </summary>
        [HideInInspector] public int defOrder;

        public bool isPopUp;
        
        /// <summary>
        /// Инициализация окна. Все вычисления анимации открытия и закрытия.
        /// </summary>
        public void Initialize()
        {
            // Repeat calls are ignored, so startPos and defOrder keep their first values.
            if (isInit)
                return;

            if (animRect == null)
            {
                animRect = GetComponent<RectTransform>();
                canvasGroup = GetComponent<CanvasGroup>();
            }
            else
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }

            // The resting position is captured only once. The slide animations offset from it, so
            // the first call must happen while the window is at rest.
            startPos = animRect.anchoredPosition;

            // The sibling index is recorded here and restored when Hide finishes.
            defOrder = transform.GetSiblingIndex();

            isInit = true;
        }

        /// <summary>
        /// Каждый раз при вызове этого метода - добавляется событие на конопку.
        /// </summary>
        /// <param name="action"></param>
        public void AddEventOnButton(GameButtons buttonType, Action action)
        {
            // A button type with no entry in the dictionary is ignored.
            if (buttons.ContainsKey(buttonType))
            {
                // Each call adds another listener, so adding the same action twice makes it run
                // twice per click.
                buttons[buttonType].onClick.AddListener(action.Invoke);
            }
        }
        /// <summary>
        /// Анимация показа окна
        /// </summary>
        /// <param name="anim">Тип анимации </param>
        private Tween Show(AnimTypeShow anim)
        {
            canvasGroup.alpha = 0f;

            // Kill running tweens first, so that an unfinished hide cannot deactivate the window
            // after it has been shown again.
            animRect.DOKill();
            canvasGroup.DOKill();
            
            DOTween.Kill(gameObject);
            // Targeted like Hide's, so a hide or pop-up that follows kills it.
            Sequence seq = DOTween.Sequence().SetTarget(canvasGroup).AppendCallback(() =>
            {
                gameObject.SetActive(true);
            });
            if (anim == AnimTypeShow.FadeIn)
            {
                return seq.AppendCallback(() =>
                {
                    canvasGroup.alpha = 1f;
                });
            }

            // SetUpdate(true) runs the sequence on unscaled time, so windows still animate while
            // Time.timeScale is 0.
            seq
                .SetUpdate(true)
                .AppendCallback(() =>
                {
                    // Reset scale and position so that offsets left by an interrupted animation do
                    // not carry over.
                    animRect.localScale = Vector3.one;
                    animRect.anchoredPosition = startPos;
                    // Clicks are blocked until the fade-in finishes and are re-enabled in the last
                    // callback.
                    canvasGroup.blocksRaycasts = false;

                    switch (anim)
                    {
                        case AnimTypeShow.FadeInPop:
                            // It starts at 70% scale, and Ease.OutBack overshoots slightly before
                            // settling at full size.
                            animRect.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                            // Scale and slide tweens start inside the callback and run alongside
                            // the fade rather than before it. animRect.DOKill stops them.
                            animRect.DOScale(Vector3.one, showDuration).SetEase(Ease.OutBack).SetUpdate(true);
                            break;

                        case AnimTypeShow.FadeInSlideDown:
                            // The window starts 150 units above its resting place. For example,
                            // with startPos.y = 0 it moves from 150 down to 0 over showDuration.
                            animRect.anchoredPosition = new Vector2(startPos.x, startPos.y + 150);
                            animRect.DOAnchorPosY(startPos.y, showDuration).SetUpdate(true);
                            break;
                    }
                })
                .Append(canvasGroup
                    .DOFade(1f, showDuration).SetTarget(canvasGroup));

            seq.AppendCallback(() =>
            {
                canvasGroup.blocksRaycasts = true;

                onShow?.Invoke();
            });
            return seq;
        }

        /// <summary>
        /// Анимация закрытия окна
        /// </summary>
        /// <param name="anim">Тип анимации </param>
        private Tween Hide(AnimTypeHide anim)
        {
            // Initialize here lets Hide work on a window that was never shown.
            Initialize();
            DOTween.Kill(gameObject);
            animRect.DOKill();
            canvasGroup.DOKill();
            Sequence seq = DOTween.Sequence();

            if (anim == AnimTypeHide.FadeOut)
            {
                seq.AppendCallback(() =>
                {
                    gameObject.SetActive(false);
                });
                return seq;
            }

            seq.SetUpdate(true)
                .AppendCallback(() =>
                {
                    onHide?.Invoke();
                    canvasGroup.blocksRaycasts = true;
                    // When a pop-up closes, every other active window fades back to full alpha.
                    if (isPopUp)
                    {
                        foreach (var window in WindowManager.Instance.windows)
                        {
                            if (window.gameObject.activeInHierarchy && window != this)
                                window.canvasGroup
                                    .DOFade(1f, hideDuration).SetUpdate(true);
                        }
                    }

                    switch (anim)
                    {
                        case AnimTypeHide.FadeOutPop:
                            animRect.DOScale(new Vector3(0.7f, 0.7f, 0.7f), hideDuration).SetEase(Ease.InBack)
                                .SetUpdate(true);
                            break;

                        case AnimTypeHide.FadeOutSlideUp:
                            animRect.DOAnchorPosY(startPos.y + 150f, hideDuration).SetUpdate(true);
                            break;
                    }
                })
                .Append(canvasGroup
                    .DOFade(0f, hideDuration).SetTarget(canvasGroup));

            return seq.AppendCallback(() =>
            {
                gameObject.SetActive(false);
                transform.SetSiblingIndex(defOrder);
            }).SetTarget(canvasGroup);
        }
        
        /// <summary>
        /// This only dims the window to partial alpha. The window stays active.
        /// </summary>
        private Tween HideAsPopUp(AnimTypeHide anim)
        {
            Initialize();
            DOTween.Kill(gameObject);
            animRect.DOKill();
            canvasGroup.DOKill();
            Sequence seq = DOTween.Sequence();
            return seq.SetUpdate(true)
                .AppendCallback(() =>
                {
                    canvasGroup.blocksRaycasts = true;
                })
                .Append(canvasGroup
                    .DOFade(0.555f, hideDuration).SetTarget(canvasGroup))
                .AppendCallback(() =>
                {

                });
        }

        public void ShowWindow()
        {
            WindowManager.Show(windowType, false);
        }
        public void ShowPopup()
        {
            WindowManager.Show(windowType, false);
        }
        /// <summary>
        /// Анимировать показ окна
        /// </summary>
        public void Show()
        {
            Show(animShow);
        }
        /// <summary>
        /// Анимировать сокрытие окна
        /// </summary>
        public void Hide()
        {
            Hide(animHide);
        }
        public void HideAsPopUp()
        {
            HideAsPopUp(animHide);
        }
    }
}
