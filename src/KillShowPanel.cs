/// <summary>
/// Shows the end-of-match achievement screen for the current hero. ShowUI expects an int[] of old
/// and new star counts and picks which achievement views apply from the hero's kills, streak, rank
/// and death time. It shows those views one at a time, with arrows cycling through them when more
/// than one applies. It also draws the rank as digit sprites, fills in the name, icons and battle
/// stats, and swaps in a random background. Save and share hide the buttons, capture a screenshot
/// from a timer callback and then restore the buttons; continuing passes the same star pair on to
/// the end panel.
/// </summary>
public class KillShowPanel : UIBase
    {

        /// <summary>
        /// Arrow buttons, shown only while more than one achievement is listed.
        /// </summary>
        private UnityEngine.GameObject leftBtn;
        private UnityEngine.GameObject rightBtn;
        private UnityEngine.GameObject saveBtn;
        private UnityEngine.GameObject continuousBtn;
        private UnityEngine.GameObject showBtn;
        private UISprite userIcon;
        private UISprite heroIcon;
        private UILabel userName;
        private UILabel battleInfo;
        private UILabel rankLabel;
        private MaxKillView maxKillView;
        private ContinuousKillView continuousKillView;
        private BackupMaxKillView backupMaxKillView;
        private BackupContinuousKillView backupContinuousKillView;
        private MVPView mvpView;
        private GodView godView;

        /// <summary>
        /// Views that apply to this match, rebuilt on each ShowUI; only the entry at currentIndex
        /// is visible.
        /// </summary>
        private System.Collections.Generic.List<UIBaseView> achievements;
        private int currentIndex;
        /// <summary>
        /// The five objects random_bg1 to random_bg5; after each RandomBG call exactly one of them
        /// is active.
        /// </summary>
        private System.Collections.Generic.List<UnityEngine.GameObject> randomTextures;

        /// <summary>
        /// Star counts taken from ShowUI's argument and passed on unchanged to each view and to the
        /// end panel.
        /// </summary>
        private int oldStar;
        private int newStar;

        /// <summary>
        /// Timer handles for a pending capture, set back to zero when the callback runs.
        /// </summary>
        private uint saveDelayTimeID;
        private uint showDelayTimeID;

        /// <summary>
        /// Save and share both capture to this same file name.
        /// </summary>
        private string fileName = "KillShowPanel.png";

        /// <summary>
        /// killCount10 and killCount1 together show a two-digit rank; killCount1_ alone shows a
        /// single digit.
        /// </summary>
        private UISprite killCount10;
        private UISprite killCount1;
        private UISprite killCount1_;

        public override void Init()
        {
            base.Init();
            leftBtn = _OPLogicBase.GetGameObject("leftBtn");
            rightBtn = _OPLogicBase.GetGameObject("rightBtn");
            saveBtn = _OPLogicBase.GetGameObject("saveBtn");
            continuousBtn = _OPLogicBase.GetGameObject("continuousBtn");
            showBtn = _OPLogicBase.GetGameObject("showBtn");
            userIcon = _OPLogicBase.GetGameObject("userIcon").GetComponent<UISprite>();
            heroIcon = _OPLogicBase.GetGameObject("heroIcon").GetComponent<UISprite>();
            userName = _OPLogicBase.GetGameObject("userName").GetComponent<UILabel>();
            battleInfo = _OPLogicBase.GetGameObject("battleInfo").GetComponent<UILabel>();
            rankLabel = _OPLogicBase.GetGameObject("rankLabel").GetComponent<UILabel>();

            maxKillView = new MaxKillView();
            maxKillView.SetDisplayObject(_OPLogicBase.GetGameObject("maxKill"));
            continuousKillView = new ContinuousKillView();
            continuousKillView.SetDisplayObject(_OPLogicBase.GetGameObject("continuousKill"));
            backupMaxKillView = new BackupMaxKillView();
            backupMaxKillView.SetDisplayObject(_OPLogicBase.GetGameObject("backupMaxKill"));
            backupContinuousKillView = new BackupContinuousKillView();
            backupContinuousKillView.SetDisplayObject(_OPLogicBase.GetGameObject("backupContinuousKill"));
            mvpView = new MVPView();
            mvpView.SetDisplayObject(_OPLogicBase.GetGameObject("mvp"));
            godView = new GodView();
            godView.SetDisplayObject(_OPLogicBase.GetGameObject("god"));

            randomTextures = new System.Collections.Generic.List<UnityEngine.GameObject>();
            for (int i = 1; i <= 5; i++)
            {
                randomTextures.Add(_OPLogicBase.GetGameObject("random_bg" + i));
            }

            killCount10 = _OPLogicBase.GetGameObject("rank_killCount10").GetComponent<UISprite>();
            killCount1 = _OPLogicBase.GetGameObject("rank_killCount1").GetComponent<UISprite>();
            killCount1_ = _OPLogicBase.GetGameObject("rank_killCount1_").GetComponent<UISprite>();
            // Picks an initial background before the panel is first shown.
            RandomBG();
        }

        private void AddEvent()
        {
            UIEventListener.Get(leftBtn, false).onClick = OnLeftBtnClick;
            UIEventListener.Get(rightBtn, false).onClick = OnRightBtnClick;
            UIEventListener.Get(saveBtn, true).onClick = OnSaveBtnClick;
            UIEventListener.Get(continuousBtn, true).onClick = OnContinuousBtnClick;
            UIEventListener.Get(showBtn, true).onClick = OnShowBtnClick;
        }

        private void RemoveEvent()
        {
            UIEventListener.Get(leftBtn, true).onClick = null;
            UIEventListener.Get(rightBtn, true).onClick = null;
            UIEventListener.Get(saveBtn, true).onClick = null;
            UIEventListener.Get(continuousBtn, true).onClick = null;
            UIEventListener.Get(showBtn, true).onClick = null;
        }

        public override void ShowUI(string uiName, object arg = null)
        {
            base.ShowUI(uiName, null);
            SoundManager.instance.PlayEffectSound(SoundType.Achievement);
            // arg must be an int[] with at least two elements; anything else fails here on the
            // null or the index.
            oldStar = (arg as int[])[0];
            newStar = (arg as int[])[1];

            Player hero = Singleton<PlayerMgr>.Instance.CurHero;
            int rank = hero.DataModel.CurrentRank;
            // The tens digit is clamped to 9. Rank 7 shows only killCount1_ with 7, rank 23 shows
            // 2 and 3, and rank 120 (tens 12) shows 9 and 0.
            int tens = rank / 10;
            string tensSpriteName = CommonValue.numSpNameF[tens > 9 ? 9 : tens];
            string unitsSpriteName = CommonValue.numSpNameF[rank % 10];
            bool singleDigit = tens == 0;
            killCount10.gameObject.SetActive(!singleDigit);
            killCount1.gameObject.SetActive(!singleDigit);
            killCount1_.gameObject.SetActive(singleDigit);
            killCount10.spriteName = tensSpriteName;
            killCount1.spriteName = unitsSpriteName;
            killCount1_.spriteName = unitsSpriteName;

            achievements = new System.Collections.Generic.List<UIBaseView>();
            currentIndex = 0;
            // Beating the stored record picks the main view, and otherwise passing the fixed
            // threshold picks the backup view, so at most one kill-count view is listed. The same
            // applies to the streak below. Every check inserts at the front, so the final order is
            // god, MVP, streak, kills.
            if (hero.DataModel.KillCount > LocalDataMgr.HistoryMaxKill)
            {
                achievements.Insert(0, maxKillView);
            }
            else if (hero.DataModel.KillCount > CommonValue.ShowMaxKilllCount)
            {
                achievements.Insert(0, backupMaxKillView);
            }
            if (hero.DataModel.MaxContinuousKillCount > LocalDataMgr.HistoryContinuousKill)
            {
                achievements.Insert(0, continuousKillView);
            }
            else if (hero.DataModel.MaxContinuousKillCount > CommonValue.ShowContinuousKillCount)
            {
                achievements.Insert(0, backupContinuousKillView);
            }
            if (hero.DataModel.CurrentRank == 1)
            {
                achievements.Insert(0, mvpView);
            }
            // God needs DeadTime below zero as well as both the kill threshold and the streak
            // threshold.
            if (hero.DataModel.DeadTime < 0f
                && hero.DataModel.KillCount > CommonValue.ShowMaxKilllCount
                && hero.DataModel.MaxContinuousKillCount > CommonValue.ShowContinuousKillCount)
            {
                achievements.Insert(0, godView);
            }

            // With nothing listed, the end panel opens at once and an error is logged. This panel
            // still finishes its setup below, and the arrows keep whatever state they had before.
            if (achievements.Count == 0)
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NewEndPanel, new int[] { oldStar, newStar });
                UnityEngine.Debug.LogError("achievements.Count == 0");
            }
            else
            {
                bool multiple = achievements.Count > 1;
                leftBtn.SetActive(multiple);
                rightBtn.SetActive(multiple);
            }

            // All six views are hidden first, including unlisted ones, so no view stays visible
            // from an earlier match.
            maxKillView.Hide(null);
            backupMaxKillView.Hide(null);
            continuousKillView.Hide(null);
            backupContinuousKillView.Hide(null);
            mvpView.Hide(null);
            godView.Hide(null);
            if (achievements.Count > 0)
            {
                achievements[currentIndex].Show(new int[] { oldStar, newStar });
            }

            RefreshIcon();
            userName.text = LocalDataMgr.UserName;
            // The square-bracket codes are NGUI colour tags; the three numbers are kills, deaths
            // and best streak.
            battleInfo.text = string.Format("{0} [4dd8ffff]杀[-]/  {1} [de2513ff]死[-]/  {2} [fd9840]连杀[-]",
                hero.DataModel.KillCount, hero.DataModel.BeKillCount, hero.DataModel.MaxContinuousKillCount);
            rankLabel.text = string.Format("第{0}名", hero.DataModel.CurrentRank);
            RandomBG();
            AddEvent();
        }

        public override void CloseUI()
        {
            base.CloseUI();
            RemoveEvent();
        }

        private void OnSaveBtnClick(UnityEngine.GameObject go)
        {
            Umeng.Analytics.Event("achieve_01");
            SetButtons(false);
            // The capture runs from a timer rather than at once, so the buttons just hidden can
            // drop out of the drawn frame before the screenshot.
            saveDelayTimeID = TimerHeap.AddTimer(100u, 0, new System.Action(DoOnSaveBtnClick));
        }

        private void DoOnSaveBtnClick()
        {
            // The timer is deleted inside its own callback and its id zeroed, treating it as
            // one-shot.
            TimerHeap.DelTimer(saveDelayTimeID);
            saveDelayTimeID = 0u;
            // Success and failure each show a popup; the buttons come back either way.
            if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存失败!", PopType.Common);
            }
            SetButtons(true);
        }

        private void OnContinuousBtnClick(UnityEngine.GameObject go)
        {
            Umeng.Analytics.Event("achieve_02");
            // Closes this panel before opening the end panel with the same star pair.
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.KillShowPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NewEndPanel, new int[] { oldStar, newStar });
        }

        private void OnShowBtnClick(UnityEngine.GameObject go)
        {
            Umeng.Analytics.Event("achieve_03");
            SetButtons(false);
            showDelayTimeID = TimerHeap.AddTimer(100u, 0, new System.Action(DoOnShowBtnClick));
        }

        private void DoOnShowBtnClick()
        {
            TimerHeap.DelTimer(showDelayTimeID);
            showDelayTimeID = 0u;
            // Sharing happens only if the capture succeeded. A failed capture shows nothing, but
            // the buttons still return.
            if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
            {
                ImplUtil.ShareContent(fileName);
            }
            SetButtons(true);
        }

        private void OnLeftBtnClick(UnityEngine.GameObject go)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Achievement);
            // Wraps below zero to the last entry: with three entries, index 0 becomes 2, and the
            // modulo then changes nothing. This is reachable only with more than one entry, since
            // the arrows are hidden otherwise.
            currentIndex--;
            currentIndex = currentIndex < 0 ? achievements.Count - 1 : currentIndex % achievements.Count;
            for (int i = 0; i < achievements.Count; i++)
            {
                achievements[i].Hide(null);
            }
            achievements[currentIndex].Show(new int[] { oldStar, newStar });
            RandomBG();
        }

        private void OnRightBtnClick(UnityEngine.GameObject go)
        {
            SoundManager.instance.PlayEffectSound(SoundType.Achievement);
            // Wraps past the end back to 0: with three entries, index 2 becomes 0.
            currentIndex++;
            currentIndex = currentIndex > achievements.Count - 1 ? 0 : currentIndex % achievements.Count;
            for (int i = 0; i < achievements.Count; i++)
            {
                achievements[i].Hide(null);
            }
            achievements[currentIndex].Show(new int[] { oldStar, newStar });
            RandomBG();
        }

        private void RefreshIcon()
        {
            // Avatar values 1 to 6 map to sprite names; any other value leaves the previous sprite
            // in place.
            int iconIndex = LocalDataMgr.Touxiang;
            if (iconIndex >= 1 && iconIndex <= 6)
            {
                userIcon.spriteName = "y-touxiang" + iconIndex;
            }
            RoleConfig roleConfig = RoleConfig.Get(LocalDataMgr.RoleID);
            heroIcon.spriteName = roleConfig.Icon;
        }

        private void SetButtons(bool visible)
        {
            // When the buttons come back, the arrows follow the same more-than-one rule as in
            // ShowUI.
            bool showArrows = visible && achievements.Count > 1;
            leftBtn.SetActive(showArrows);
            rightBtn.SetActive(showArrows);
            saveBtn.SetActive(visible);
            continuousBtn.SetActive(visible);
            showBtn.SetActive(visible);
        }

        private void RandomBG()
        {
            // Every active background is hidden and removed from a copy of the full list, so the
            // pick always differs from what was showing. With one of five active, Random.Range
            // chooses among the other four.
            System.Collections.Generic.List<UnityEngine.GameObject> candidates = new System.Collections.Generic.List<UnityEngine.GameObject>();
            candidates.AddRange(randomTextures);
            for (int i = 0; i < randomTextures.Count; i++)
            {
                if (randomTextures[i].activeSelf)
                {
                    randomTextures[i].SetActive(false);
                    candidates.Remove(randomTextures[i]);
                }
            }
            int index = UnityEngine.Random.Range(0, candidates.Count);
            candidates[index].SetActive(true);
        }
    }
