/// <summary>
/// Plays an animated popup. Init adds six NGUI tweens to the panel root: three fly the panel in
/// from a corner offset while it grows and fades in, and three fly it back out, shrink it and then
/// fade it. ShowUI restarts the opening set and wires the two click targets. CloseUI unwires them
/// and starts the closing set, and AfterCloseEffect runs the base close only when the final fade
/// finishes. Init must run before ShowUI or CloseUI, since it builds both tween lists.
/// </summary>
public class GuidePanel : UIBase
    {
        private UnityEngine.GameObject closeBtn;
        private UnityEngine.GameObject BG;
        /// <summary>
        /// Tweens started together on ShowUI, each running 0.4 seconds from its from value.
        /// </summary>
        private System.Collections.Generic.List<UITweener> openUITweener;
        /// <summary>
        /// Tweens started together on CloseUI; the last one added carries the callback that
        /// completes the close.
        /// </summary>
        private System.Collections.Generic.List<UITweener> closeUITweener;

        public GuidePanel()
        {
        }

        public override void Init()
        {
            base.Init();
            closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
            BG = _OPLogicBase.GetGameObject("BG");

            openUITweener = new System.Collections.Generic.List<UITweener>();

            // All tweens sit on the same root object. Each is disabled right after setup, so none
            // plays until ShowUI or CloseUI starts it.
            TweenPosition openPosition = m_gameobj.AddComponent<TweenPosition>();
            openPosition.worldSpace = false;
            // Local-space offset; the closing position tween uses the same point as its target, so
            // the panel leaves toward where it came in from.
            openPosition.from = new UnityEngine.Vector3(428.5f, 345f, 0f);
            openPosition.to = UnityEngine.Vector3.zero;
            openPosition.duration = 0.4f;
            openPosition.method = UITweener.Method.Linear;
            openPosition.style = UITweener.Style.Once;
            openPosition.enabled = false;
            openUITweener.Add(openPosition);

            TweenScale openScale = m_gameobj.AddComponent<TweenScale>();
            openScale.from = new UnityEngine.Vector3(0.1f, 0.1f, 0.1f);
            openScale.to = UnityEngine.Vector3.one;
            openScale.duration = 0.4f;
            openScale.method = UITweener.Method.Linear;
            openScale.style = UITweener.Style.Once;
            openScale.enabled = false;
            openUITweener.Add(openScale);

            TweenAlpha openAlpha = m_gameobj.AddComponent<TweenAlpha>();
            // The opening fade starts at half opacity, not from invisible.
            openAlpha.from = 0.5f;
            openAlpha.to = 1f;
            openAlpha.duration = 0.4f;
            openAlpha.method = UITweener.Method.Linear;
            openAlpha.style = UITweener.Style.Once;
            openAlpha.enabled = false;
            openUITweener.Add(openAlpha);

            closeUITweener = new System.Collections.Generic.List<UITweener>();

            TweenPosition closePosition = m_gameobj.AddComponent<TweenPosition>();
            closePosition.worldSpace = false;
            closePosition.from = UnityEngine.Vector3.zero;
            closePosition.to = new UnityEngine.Vector3(428.5f, 345f, 0f);
            closePosition.duration = 0.4f;
            closePosition.method = UITweener.Method.Linear;
            closePosition.style = UITweener.Style.Once;
            closePosition.enabled = false;
            closeUITweener.Add(closePosition);

            TweenScale closeScale = m_gameobj.AddComponent<TweenScale>();
            closeScale.from = UnityEngine.Vector3.one;
            closeScale.to = new UnityEngine.Vector3(0.1f, 0.1f, 0.1f);
            closeScale.duration = 0.4f;
            closeScale.method = UITweener.Method.Linear;
            closeScale.style = UITweener.Style.Once;
            closeScale.enabled = false;
            closeUITweener.Add(closeScale);

            // With a 0.4 second delay and a 0.2 second duration, the fade starts once the move and
            // shrink end, so the whole close takes about 0.6 seconds.
            TweenAlpha closeAlpha = m_gameobj.AddComponent<TweenAlpha>();
            closeAlpha.from = 1f;
            closeAlpha.to = 0f;
            closeAlpha.duration = 0.2f;
            closeAlpha.delay = 0.4f;
            closeAlpha.method = UITweener.Method.Linear;
            closeAlpha.style = UITweener.Style.Once;
            System.Collections.Generic.List<EventDelegate> onFinished = new System.Collections.Generic.List<EventDelegate>();
            // The fade is the only tween with a finish callback, so the base close waits for the
            // complete close animation.
            onFinished.Add(new EventDelegate(AfterCloseEffect));
            closeAlpha.onFinished = onFinished;
            closeAlpha.enabled = false;
            closeUITweener.Add(closeAlpha);
        }

        private void AfterCloseEffect()
        {
            // Calls the base directly and skips this class's override, which would start the
            // closing tweens again.
            base.CloseUI();
        }

        private void AddEvent()
        {
            UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
            UIEventListener.Get(BG, true).onClick = OnBGClick;
        }

        private void RemoveEvent()
        {
            UIEventListener.Get(closeBtn, true).onClick = null;
            UIEventListener.Get(BG, true).onClick = null;
        }

        public override void ShowUI(string uiName, object arg = null)
        {
            // Any argument passed in is dropped; the base always receives null.
            base.ShowUI(uiName, null);
            for (int i = 0; i < openUITweener.Count; i++)
            {
                // Rewinding first makes each show start from the from values, even after an
                // earlier play left the tweens at their end.
                openUITweener[i].ResetToBeginning();
                openUITweener[i].PlayForward();
            }
            AddEvent();
        }

        public override void CloseUI()
        {
            // Handlers are removed first, so clicks during the close animation cannot request
            // another close.
            RemoveEvent();
            for (int i = 0; i < closeUITweener.Count; i++)
            {
                closeUITweener[i].ResetToBeginning();
                closeUITweener[i].PlayForward();
            }
        }

        private void OnCloseBtnClick(UnityEngine.GameObject go)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GuidePanel);
        }

        private void OnBGClick(UnityEngine.GameObject go)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GuidePanel);
        }
    }
