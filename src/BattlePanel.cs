/*
 * Drives the in-battle HUD as a single live instance that other code reaches through the static
 * Instance property. Awake subscribes button callbacks and EventManager events, and OnDestroy
 * removes the same set, so the two lists must stay in step. SetHero supplies the hero that the
 * buttons act on, along with its skill cooldown, and Update ticks that cooldown into the skill
 * mask. The handlers refresh counters, the top-ten leaderboard and the time label; when time
 * reaches zero they fire GameOver and send a battle report. Gold pickups run a chain of tweens
 * whose objects and point values pass through paired FIFO queues.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// A second panel that wakes while one is registered destroys itself, so event handlers and
/// Instance always refer to the first panel.
/// </summary>
public class BattlePanel : MonoBehaviour
{
	#region 公共属性
	
	public UIButton BallUIBtn;
	public UIButton PropUIBtn;
	public UILabel PropNumUILbl;
	public UILabel BattleTimeLeftUILbl;
	public UIButton SkillUIBtn;
	/// <summary>
	/// Its fill amount shows cooldown progress and is set every frame in Update once SkillCD
	/// exists.
	/// </summary>
	public UISprite SkillMask;
	/// <summary>
	/// Both effect objects are switched off for one frame and back on to replay them on each press
	/// or click.
	/// </summary>
	public GameObject BallUIBtnFx;
	public GameObject PropUIBtnFx;
	public UILabel FPSUILbl;

	/// <summary>
	/// Items, Names and Counts are parallel arrays indexed by leaderboard row; the leaderboard
	/// handler touches indices 0 to 9, so each needs at least ten entries.
	/// </summary>
	public GameObject[] Items;
	public UILabel[] Names;
	public UILabel[] Counts;
	
	/// <summary>
	/// TouchControl and ButtonsPanel take the saved alpha setting, and TouchControl is also
	/// mirrored to the side opposite the action buttons.
	/// </summary>
	public UIPanel TouchControl;
	public UIPanel ButtonsPanel;

	/// <summary>
	/// NameLblProp and PointLblProp are templates that are cloned under their own parent by
	/// GetNameLbl and GetPointLbl.
	/// </summary>
	public GameObject NameLblProp;
	public GameObject PointLblProp;

	/// <summary>
	/// Follows the screen position of OtherPlayers[0], which is the top scorer once the leaderboard
	/// handler has sorted the list.
	/// </summary>
	public Transform crownTF;
	/// <summary>
	/// Kept above the owner hero's screen position in LateUpdate, as addRoot is.
	/// </summary>
	public Transform PickUpTipsTF;
	public UISprite PickUpIcon;
	public UILabel PickUpLbl;

	/// <summary>
	/// Shown when the time left reaches 9, placed in front of the main camera, and hidden on
	/// GameOver.
	/// </summary>
	public Transform CountDownTF;

	public UILabel PointLbl;

	/// <summary>
	/// GoldSp is both the template for the flying 2D coin and its target position; Gold3D is the
	/// template for the coin that first rises from the pickup point.
	/// </summary>
	public GameObject GoldSp;
	public GameObject Gold3D;

	public GameObject questionBtn;
	public GameObject quitBtn;
	public GameObject showMinimapBtn;
	public GameObject hideMinimapBtn;

	public GameObject minimap;
	/// <summary>
	/// Its texture comes from the battle data model when SetHero runs.
	/// </summary>
	public UITexture minimapBG;
	/// <summary>
	/// redPoint and bluePoint are templates for minimap markers: blue for heroes, red for every
	/// other unit type.
	/// </summary>
	public GameObject redPoint;
	public GameObject bluePoint;

	public GameObject addLabel;
	public Transform addRoot;

	/// <summary>
	/// bombCountLbl, powerCountLbl and shoeCountLbl all show "current/max" through countStrFormat.
	/// </summary>
	public UILabel bombCountLbl;
	public UILabel powerCountLbl;
	public UILabel shoeCountLbl;

	public UITexture dying;

	public UILabel todayBestNameLbl;
	public UILabel todayBestPointLbl;

	#endregion
	
	#region 私有属性
	
	/// <summary>
	/// Filled lazily on the first pickup tip, so tweeners added under PickUpTipsTF later are not
	/// picked up.
	/// </summary>
	private UITweener[] PickUpTipsUITweeners;
	
	/// <summary>
	/// FPS sampling state: time left in the current interval, summed instantaneous frame rates, and
	/// the frame count.
	/// </summary>
	private float m_timeLeft;
	private float m_accum;
	private int m_frames;

	private Hero ownerHero;

	/// <summary>
	/// Null until SetHero runs; Update skips ticking until then.
	/// </summary>
	private CountDown SkillCD;

	public static BattlePanel Instance { get; private set; }

	private Color originalColor;
	private Color heroColor;

	/// <summary>
	/// collectQ3D and collectPoint are paired: each 3D coin is queued together with the points it
	/// carries, and both are dequeued together in GoldCollectEffect.
	/// </summary>
	private Queue<GameObject> collectQ3D;
	private Queue<GameObject> disappearQ;
	/// <summary>
	/// disappearQ and disappearPoint form a second pair; GoldDisappearEffect takes the sprite and
	/// ShowAddPoint takes the matching points.
	/// </summary>
	private Queue<int> collectPoint;
	private Queue<int> disappearPoint;

	/// <summary>
	/// Remaining flashes for ShowOperationTips; setting it to 0 when dying ends stops that loop
	/// after its current pass.
	/// </summary>
	private float count;

	#endregion

	/// <summary>
	/// Length in seconds of each FPS averaging interval.
	/// </summary>
	private float _updateInterval = 1.0f;

	private string countStrFormat = "{0}/{1}";


	#region Start/1 Awake

	private void Awake()
	{
		// The duplicate returns before AddEvent, so only the registered panel subscribes to
		// events.
		if (Instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		Instance = this;
		
		AddEvent();
		
		ColorUtility.TryParseHtmlString("#DBEED9FF", out originalColor); 
		ColorUtility.TryParseHtmlString("#25DF12FF", out heroColor);

		// Saved alpha and left/right settings are applied once here; after that they change only
		// through their events.
		OnAlphaSetChangeEventHandler(this, null);
		OnLeftRightSetChangeEventHandler(this, null);
	}

	private void Start()
	{
		// Falls back to the camera found at this hierarchy path when NGUI has not yet set a
		// current UI camera.
		if(UICamera.currentCamera == null)
			UICamera.currentCamera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
	}

	#endregion
	
	#region Destroy

	private void OnDestroy()
	{
		// The check stops a destroyed duplicate from clearing the live panel's registration.
		if (Instance == this)
			Instance = null;
		RemoveEvent();
	}

	#endregion
	
	#region Update Logic

	/// <summary>
	/// Runs the FPS sampler every frame and then advances the skill cooldown by the frame time.
	/// </summary>
	private void Update()
	{
		CalcuFPS();
		
		if (SkillCD != null)
		{
			SkillCD.Tick(Time.deltaTime);
			// The mask shows what remains: for example, a CDNormalized of 0.25 gives a fill of
			// 0.75.
			SkillMask.fillAmount = 1.0f - SkillCD.CDNormalized;
		}
	}

	/// <summary>
	/// Runs after every Update, so the overlays line up with positions already moved this frame.
	/// </summary>
	private void LateUpdate()
	{
		if(Camera.main != null && UICamera.currentCamera != null && crownTF != null && Singleton<PlayerMgr>.Instance.OtherPlayers != null && Singleton<PlayerMgr>.Instance.OtherPlayers.Count > 0
		   && Singleton<PlayerMgr>.Instance.OtherPlayers[0] != null && Singleton<PlayerMgr>.Instance.OtherPlayers[0].modelContainerTF != null)
		{
			// The world position becomes screen pixels with z cleared; the offset is then added in
			// pixels before converting to UI world space, so the crown floats a fixed number of
			// pixels above the model.
			Vector3 temp = Camera.main.WorldToScreenPoint(Singleton<PlayerMgr>.Instance.OtherPlayers[0].modelContainerTF.position);
			temp.z = 0;
			crownTF.position = UICamera.currentCamera.ScreenToWorldPoint(temp + new Vector3(0, CommonValue.crownYOffset, 0));
		}

		if(Camera.main != null && UICamera.currentCamera != null && ownerHero != null && ownerHero.modelContainerTF != null)
		{
			Vector3 temp = Camera.main.WorldToScreenPoint(ownerHero.modelContainerTF.position);
			temp.z = 0;
			if(PickUpTipsTF != null)
			{
				// The pickup tip and the gold "+N" root share the same pixel offset above the
				// owner hero.
				PickUpTipsTF.position = UICamera.currentCamera.ScreenToWorldPoint(temp + new Vector3(0, CommonValue.pickUpYOffset, 0));
			}
			if(addRoot != null)
			{
				addRoot.position = UICamera.currentCamera.ScreenToWorldPoint(temp + new Vector3(0, CommonValue.pickUpYOffset, 0));
			}
		}

		if(Camera.main != null && CountDownTF != null && CountDownTF.gameObject.activeSelf)
		{
			// One unit up and six forward in the main camera's local space, so the countdown stays
			// in front of the view.
			CountDownTF.position = Camera.main.transform.TransformPoint(new Vector3(0, 1, 6));
		}
	}
	
	#endregion

	#region Event

	/// <summary>
	/// Each subscription here needs a matching removal in RemoveEvent, or handlers would outlive
	/// the panel.
	/// </summary>
	private void AddEvent()
	{		
		UIEventListener.Get(BallUIBtn.gameObject).onPress = OnBallUIBtnPress;
		UIEventListener.Get(PropUIBtn.gameObject).onClick = OnPropUIBtnClick;
		UIEventListener.Get(SkillUIBtn.gameObject).onClick = OnSkillUIBtnClick;
		UIEventListener.Get(quitBtn).onClick = OnQuitUIBtnClick;
		UIEventListener.Get(showMinimapBtn).onClick = OnShowMinimapBtnClick;
		UIEventListener.Get(hideMinimapBtn).onClick = OnHideMinimapBtnClick;
		UIEventListener.Get(questionBtn).onClick = OnQuestionBtnClick;

		Singleton<EventManager>.Instance.AddEventListener("BallNumChange", BallNumChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("BallPowerChange", BallPowerChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("SpeedChange", SpeedChangeChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("PropTypeChange", PropTypeChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("PropNumChange", PropNumChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("SkillCDReset", SkillResetEventHandler);
		
		Singleton<EventManager>.Instance.AddEventListener("BattlePointChange", OnBattlePointChangeEventHandler);

		Singleton<EventManager>.Instance.AddEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("AlphaSetChange", OnAlphaSetChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("ShowGoldCollect", OnShowGoldCollectEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("HeroDying", OnHeroDyingEventHandler);
	}

	private void RemoveEvent()
	{
		UIEventListener.Get(BallUIBtn.gameObject, true).onPress = null;
		UIEventListener.Get(PropUIBtn.gameObject, true).onClick = null;
		UIEventListener.Get(SkillUIBtn.gameObject, true).onClick = null;
		UIEventListener.Get(quitBtn, true).onClick = null;
		UIEventListener.Get(showMinimapBtn).onClick = null;
		UIEventListener.Get(hideMinimapBtn).onClick = null;
		UIEventListener.Get(questionBtn, true).onClick = null;

		Singleton<EventManager>.Instance.RemoveEventListener("BallNumChange", BallNumChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("BallPowerChange", BallPowerChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("SpeedChange", SpeedChangeChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("PropTypeChange", PropTypeChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("PropNumChange", PropNumChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("SkillCDReset", SkillResetEventHandler);

		Singleton<EventManager>.Instance.RemoveEventListener("BattlePointChange", OnBattlePointChangeEventHandler);

		Singleton<EventManager>.Instance.RemoveEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("AlphaSetChange", OnAlphaSetChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("ShowGoldCollect", OnShowGoldCollectEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("HeroDying", OnHeroDyingEventHandler);
	}

	#endregion
	
	/// <summary>
	/// 给战斗界面设置英雄
	/// </summary>
	public void SetHero(Hero hero)
	{
		// Each call builds a new CountDown, so assigning a hero again also replaces the cooldown
		// state.
		ownerHero = hero;
		
		if (SkillUIBtn != null)
			SkillUIBtn.normalSprite = hero.DataModel.SkillCfg.SkillIcon;
		SkillCD = new CountDown(hero.DataModel.SkillCfg.SkillCDTime);

		// Filled here so the counters are correct before the first change event arrives.
		bombCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallNum, CommonValue.PlayerTopBallNum);
		powerCountLbl.text = string.Format(countStrFormat, hero.DataModel.BallPower, CommonValue.PlayerTopBallPower);

		minimapBG.mainTexture = Singleton<BattleDataModel>.Instance.MiniMap;
	}

	/// <summary>
	/// Clones the template as a sibling under the same parent and activates the clone, so the
	/// template itself can stay inactive; the caller owns the returned object.
	/// </summary>
	public GameObject GetNameLbl()
	{
		GameObject temp = NGUITools.AddChild(NameLblProp.transform.parent.gameObject, NameLblProp);
		temp.SetActive(true);
		return temp;
	}

	public GameObject GetPointLbl()
	{
		GameObject temp = NGUITools.AddChild(PointLblProp.transform.parent.gameObject, PointLblProp);
		temp.SetActive(true);
		return temp;
	}

	/// <summary>
	/// UnitType.Hero gets a blue marker and any other type gets a red one; the clone is returned
	/// already active.
	/// </summary>
	public GameObject GetMiniMapPoint(UnitType unitType)
	{
		GameObject temp = null;
		if(unitType == UnitType.Hero)
		{
			temp = NGUITools.AddChild(bluePoint.transform.parent.gameObject, bluePoint);
		}
		else
		{
			temp = NGUITools.AddChild(redPoint.transform.parent.gameObject, redPoint);
		}
		temp.SetActive(true);
		return temp;
	}

	/// <summary>
	/// 显示获取道具提示
	/// </summary>
	public void ShowPickUpPropTips(string icon, string countStr)
	{
		// Reactivates the tip and replays every tween from its start, so repeated pickups restart
		// the animation instead of stacking on it.
		if(!PickUpTipsTF.gameObject.activeSelf)
		{
			PickUpTipsTF.gameObject.SetActive(true);
		}

		if(PickUpTipsUITweeners == null)
		{
			PickUpTipsUITweeners = PickUpTipsTF.GetComponentsInChildren<UITweener>();
		}

		for(int i = 0 ; i < PickUpTipsUITweeners.Length ; i++)
		{
			PickUpTipsUITweeners[i].ResetToBeginning();
			PickUpTipsUITweeners[i].PlayForward();
		}

		PickUpIcon.spriteName = icon;
		PickUpLbl.text = countStr;
	}

	/// <summary>
	/// Splits a gold reward across count coins laid out on a circle in screen space; only the 1, 4,
	/// 6, 8 and 10 coin counts come from the gold-collect handler.
	/// </summary>
	public void ShowGoldTips(Vector3 pos, int count, int point)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);  
		float separation = 360.0f / count;
		// Every coin but one carries the rounded-up share, and the coin with i equal to 1 takes
		// what is left; for example, point 10 with count 4 gives shares of 3, 3 and 3 plus a last
		// coin of 10 - 9 = 1.
		int singlePoint = Mathf.CeilToInt(point / (float)count);

		float xValue = -CommonValue.goldCircle;
		if(count == 1)
		{
			// A single coin sits at the centre rather than on the circle.
			xValue = 0;
		}
		int lastPoint = point - (count - 1) * singlePoint;
		for(int i = count ; i > 0 ; i --)
		{
			// The loop goes from i = count down to 1, so the angles are 0, separation,
			// 2×separation and so on: with 4 coins they are 0, 90, 180 and 270 degrees around z.
			// The screen z from WorldToScreenPoint is kept, so each target lies at the pickup's
			// depth and is then lifted 3 units.
			Vector3 uiPos = screenPos + Quaternion.Euler(0, 0, (count - i) * separation) * new Vector3(xValue, 0, 0);
			DoShowGoldTips(pos, Camera.main.ScreenToWorldPoint(uiPos) + Vector3.up * 3, i == 1 ? lastPoint : singlePoint);
		}
	}

	/// <summary>
	/// 展示金币飞向金币栏效果
	/// </summary>
	/// <param name="fromPos">初速度位置</param>
	/// <param name="toPos">目标位置</param>
	private void DoShowGoldTips(Vector3 fromPos, Vector3 toPos, int singlePoint)
	{
		// The check is on GoldSp even though Gold3D is cloned here; GoldSp is needed later by
		// GoldCollectEffect.
		if(GoldSp != null)
		{
			GameObject temp = NGUITools.AddChild(Gold3D.transform.parent.gameObject, Gold3D);
			temp.SetActive(true);
			temp.transform.position = fromPos;
			
			TweenPosition tp = TweenPosition.Begin(temp, 0.5f, toPos, true);
			tp.method = UITweener.Method.Linear;
			tp.style = UITweener.Style.Once;
			// Each coin's finish callback dequeues the oldest entry, not the entry for its own
			// tween; the pairing therefore relies on tweens of equal length finishing in start
			// order.
			tp.onFinished = new List<EventDelegate>() { new EventDelegate(GoldCollectEffect) };  
			
			if (collectQ3D == null)
			{
				collectQ3D = new Queue<GameObject>();
			}
			collectQ3D.Enqueue(temp);

			if(collectPoint == null)
			{
				collectPoint = new Queue<int>();
			}
			collectPoint.Enqueue(singlePoint);
		}
	}

	//收集金币效果
	void GoldCollectEffect()
	{
		// Turns the oldest 3D coin into a UI sprite at the same screen spot, then flies that
		// sprite to the gold icon in 0.5 s.
		if(collectQ3D != null && collectQ3D.Count > 0)
		{
			GameObject gold3DTemp = collectQ3D.Dequeue();

			GameObject temp = NGUITools.AddChild(GoldSp.transform.parent.gameObject, GoldSp);
			temp.SetActive(true);
			
			Vector3 screenPos = Camera.main.WorldToScreenPoint(gold3DTemp.transform.position);
			screenPos.z = 0;
			temp.transform.position = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
			
			Vector3 toPos = UICamera.currentCamera.ScreenToWorldPoint(UICamera.currentCamera.WorldToScreenPoint(GoldSp.transform.position));
			
			TweenPosition tp = temp.AddComponent<TweenPosition>();
			tp.worldSpace = true;
			tp.from = temp.transform.position;
			tp.to = toPos;
			tp.duration = 0.5f;
			tp.method = UITweener.Method.EaseInOut;
			tp.style = UITweener.Style.Once;
			tp.onFinished = new List<EventDelegate>() { new EventDelegate(GoldDisappearEffect) };
			
			// The 3D coin is destroyed only after its position has been read for the sprite.
			GameObject.Destroy(gold3DTemp);
			if (disappearQ == null)
			{
				disappearQ = new Queue<GameObject>();
			}
			disappearQ.Enqueue(temp);

			if(disappearPoint == null)
			{
				disappearPoint = new Queue<int>();
			}
			// Its points move along with the sprite into the disappear pair, in the same order.
			disappearPoint.Enqueue(collectPoint.Dequeue());
		}
	}
	
	//收集金币效果
	void GoldDisappearEffect()
	{
		// The coroutine body runs at once up to its first yield, so ShowAddPoint reads
		// disappearQ.Count after this Dequeue.
		if(disappearQ != null && disappearQ.Count > 0)
		{
			GameObject tempSprite = disappearQ.Dequeue();
			GameObject.Destroy(tempSprite);
			
			StartCoroutine(ShowAddPoint());

			SoundManager.instance.PlayEffectSound(SoundType.GoldCollect);
		}
	}
	/// <summary>
	/// Cached wait objects reused by every coroutine run, matching the 0.75 s label tween.
	/// </summary>
	private WaitForSeconds wp75s = new WaitForSeconds(0.75f);
	/// <summary>
	/// 显示获得金币分数
	/// </summary>
	IEnumerator ShowAddPoint()
	{
		GameObject newAddLabel = NGUITools.AddChild(this.addLabel.transform.parent.gameObject, this.addLabel);
		
		// Seeded with the number of sprites still in flight, so the jitter changes with that count
		// but repeats for the same count; each Next(-30, 30) gives a value from -30 to 29 pixels.
		System.Random r = new System.Random(disappearQ.Count);
		Vector3 fromScreenPos = UICamera.currentCamera.WorldToScreenPoint(newAddLabel.transform.position) + new Vector3(r.Next(-30, 30), r.Next(-30, 30), r.Next(-30, 30));
		fromScreenPos.z = 0;
		// The label drifts 30 pixels right and 20 up over 0.75 s and is destroyed after the same
		// wait.
		Vector3 toScreenPos = fromScreenPos + new Vector3(30, 20, 0);
		toScreenPos.z = 0;
		newAddLabel.transform.position = UICamera.currentCamera.ScreenToWorldPoint(fromScreenPos);
		newAddLabel.GetComponent<UILabel>().text = string.Format("+{0}", disappearPoint.Dequeue());
		newAddLabel.SetActive(true);
		
		TweenPosition tp = newAddLabel.AddComponent<TweenPosition>();
		tp.worldSpace = true;
		tp.from = newAddLabel.transform.position;
		tp.to = UICamera.currentCamera.ScreenToWorldPoint(toScreenPos);
		tp.duration = 0.75f;
		tp.method = UITweener.Method.Linear;
		tp.style = UITweener.Style.Once;
		
		yield return wp75s;
		
		GameObject.Destroy(newAddLabel);
	}

	#region 事件监听回调

	private void BallNumChangeEventHandler(object sender, System.EventArgs e)
	{
		// Event arguments of any other type are ignored, as in the other counter handlers.
		if (e is IntResultEventArgs && bombCountLbl != null)
		{
			int ballNum = (e as IntResultEventArgs).Result;
			bombCountLbl.text = string.Format(countStrFormat, ballNum, CommonValue.PlayerTopBallNum);
		}
	}
	
	private void BallPowerChangeEventHandler(object sender, System.EventArgs e)
	{
		if (e is IntResultEventArgs && powerCountLbl != null)
		{
			int ballPower = (e as IntResultEventArgs).Result;
			powerCountLbl.text = string.Format(countStrFormat, ballPower, CommonValue.PlayerTopBallPower);
		}
	}
	
	private void SpeedChangeChangeEventHandler(object sender, System.EventArgs e)
	{
		if (e is FloatResultEventArgs && shoeCountLbl != null)
		{
			float speed = (e as FloatResultEventArgs).Result;
			// At PlayerStartSpeed the value is ceil(1) = 1, and each further ShoeAddSpeed adds
			// one; the result is floored at 0 and shown out of a fixed 7.
			int shoeCount = Mathf.CeilToInt((speed - CommonValue.PlayerStartSpeed + CommonValue.ShoeAddSpeed) * (1 / CommonValue.ShoeAddSpeed));

			shoeCountLbl.text = string.Format(countStrFormat, Mathf.Max(0, shoeCount), 7);
		}
	}
	
	private void PropTypeChangeEventHandler(object sender, System.EventArgs e)
	{			
		if (e is StringResultEventArgs && PropUIBtn != null)
		{
			string icon = (e as StringResultEventArgs).Result;

			// A comma list sets the normal, pressed and disabled sprites in that order, and empty
			// entries are dropped, so "a,,b" sets pressed to b. A plain name changes only the
			// normal sprite.
			if(icon.Contains(","))
			{
				string[] temp = icon.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
				if(temp.Length > 0)
					PropUIBtn.normalSprite = temp[0];
				
				if(temp.Length > 1)
					PropUIBtn.pressedSprite = temp[1];
				
				if(temp.Length > 2)
					PropUIBtn.disabledSprite = temp[2];
			}
			else
			{	
				PropUIBtn.normalSprite = icon;
			}
		}
	}
	
	private void PropNumChangeEventHandler(object sender, System.EventArgs e)
	{
		if (e is IntResultEventArgs && PropNumUILbl != null)
		{
			int propNum = (e as IntResultEventArgs).Result;
			PropNumUILbl.text = "X" + propNum.ToString();
		}
	}
	
	private void BattleTimeLeftChangeEventHandler(object sender, System.EventArgs e)
	{
		if (e is IntResultEventArgs && BattleTimeLeftUILbl != null)
		{
			int timeLeft = (e as IntResultEventArgs).Result;
			// TimeSpan prints "hh:mm:ss", and dropping the first three characters leaves "mm:ss";
			// for example, 75 gives "00:01:15" and then "01:15".
			TimeSpan time = new TimeSpan(0, 0, timeLeft);
			string timeLeftContent = time.ToString();
			BattleTimeLeftUILbl.text = timeLeftContent.Substring(3, timeLeftContent.Length - 3);

			
			// The 3D countdown appears only when the value is exactly 9.
			if(timeLeft == 9)
			{
				CountDownTF.gameObject.SetActive(true);
			}
			if(timeLeft >= 0 && timeLeft <= 9)
			{
				SoundManager.instance.PlayEffectSound(SoundType.CountDown);
			}
			
			// At zero or below, all players are made invincible, GameOver is fired (which this
			// panel also handles), and the local hero's stats are reported.
			if (timeLeft <= 0)
			{
				for(int i = 0 ; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count ; i++)
				{
					Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.IsInvincible = true;
				}
				Singleton<EventManager>.Instance.FireEvent("GameOver", this, null);

				NetworkUpdater.Instance.HttpReqBattleReport(new HttpCallBack(ReqBattleReportCallBack), LocalDataMgr.UID,
				                                            LocalDataMgr.PlayerName,
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank,
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.BattlePoint,
				                                            0, 
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.PickPropCount,
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount,
				                                            0,
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount,
				                                            0, 
				                                            Singleton<PlayerMgr>.Instance.CurHero.DataModel.BeKillCount,
				                                            0,
				                                            0);
			}
		}
	}

	/// <summary>
	/// Any missing key or unparsable value in star, bean or technique_score lands in the catch,
	/// which shows a popup and opens no result panel.
	/// </summary>
	public void ReqBattleReportCallBack(LitJson.JsonData obj)
	{
		try
		{
			int oldLevel = LocalDataMgr.Star;
			int curLevel = int.Parse(obj["star"].ToString());
			int coin = int.Parse(obj["bean"].ToString());
			int technologyPoint= int.Parse(obj["technique_score"].ToString());

			// The stored star level and the Umeng user level are updated only when the level has
			// changed.
			if(oldLevel != curLevel)
			{
				LocalDataMgr.Star = curLevel;
				Umeng.GA.SetUserLevel(curLevel);
			}

			BattleReport battleReport = new BattleReport(oldLevel, curLevel, coin, technologyPoint);

			// Five or more kills, a streak of five or more, or first place opens the achievement
			// panel; for example, 3 kills, a streak of 2 and rank 1 still qualifies.
			if(Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount >= 5 || Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount >= 5 || Singleton<PlayerMgr>.Instance.CurHero.DataModel.CurrentRank == 1)
			{	
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AchievementPanel, battleReport);
			}
			else
			{
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, battleReport);
			}
		}
		catch (Exception)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("返回数据有误1!", PopType.Common);
		}
	}
	
	private void SkillResetEventHandler(object sender, System.EventArgs e)
	{
		// SkillCD comes from SetHero, so this event must not arrive before a hero is set.
		SkillCD.Reset();
	}
	
	private void OnBattlePointChangeEventHandler(object sender, System.EventArgs e)
	{
		// Once the battle is over, ranks and rows stay frozen at their last values.
		if(Singleton<BattleDataModel>.Instance.IsOver)
			return;

		// Sorts the shared OtherPlayers list in place, which also moves the crown target at index
		// 0.
		Singleton<PlayerMgr>.Instance.OtherPlayers.Sort(new PlayerPointComparer());

		for(int i = 0 ; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count ; i++)
		{
			// The score label shows the first Hero-typed unit in sorted order.
			if(Singleton<PlayerMgr>.Instance.OtherPlayers[i].Type == UnitType.Hero)
			{
				PointLbl.text = Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.BattlePoint.ToString();
				break;
			}
		}

		int j;
		// Only the first ten players get a CurrentRank; any player past ten keeps the rank it had
		// before.
		for(j = 0 ; j < Singleton<PlayerMgr>.Instance.OtherPlayers.Count && j < 10 ; j++)
		{
			Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CurrentRank = j + 1;
			Items[j].SetActive(true);
			// The local hero's row uses heroColor and every other row uses originalColor.
			if(Singleton<PlayerMgr>.Instance.OtherPlayers[j].ID == Singleton<PlayerMgr>.Instance.CurHero.ID)
			{
				Names[j].color = heroColor;
			}
			else
			{
				Names[j].color = originalColor;
			}
			Names[j].text = Singleton<PlayerMgr>.Instance.OtherPlayers[j].PlayerName;
			Counts[j].text = Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.BattlePoint.ToString();
		}

		// Rows past the player count are hidden; for example, 6 players fill rows 0 to 5 and hide
		// rows 6 to 9.
		for(; j < 10 ; j++)
		{
			Items[j].SetActive(false);
		}
	}
	
	private void OnBallUIBtnPress(GameObject go, bool isPress)
	{
		// Fires on press-down only, not on release; the bomb passed out of CreateBomb is not used
		// here.
		if(isPress && ownerHero != null)
		{
			StartCoroutine(DoBallBtnFx());
			Bomb bomb;
			ownerHero.CreateBomb(out bomb);
		}
	}

	private IEnumerator DoBallBtnFx()
	{
		// Turning the effect off for one frame before turning it on again replays it from its
		// start.
		BallUIBtnFx.SetActive(false);
		yield return null;
		BallUIBtnFx.SetActive(true);
	}

	private void OnPropUIBtnClick(GameObject go)
	{
		if(ownerHero != null)
		{
			StartCoroutine(DoPropUIBtnFx());
			ownerHero.CastPickUpSkill();
		}
	}

	private IEnumerator DoPropUIBtnFx()
	{
		PropUIBtnFx.SetActive(false);
		yield return null;
		PropUIBtnFx.SetActive(true);
	}
	
	private void OnSkillUIBtnClick(GameObject go)
	{
		// This handler does not reset SkillCD; it hands the skill config to the hero's behaviour
		// tree, and the cooldown restarts only through the SkillCDReset event.
		if (ownerHero != null && SkillCD.IsOK)
		{
			ownerHero.BHTreeData.SetSkillData(ownerHero.DataModel.SkillCfg);
		}
	}

	private void OnQuitUIBtnClick(GameObject go)
	{
		// The dialog receives the "quitBattle" key along with the confirmation text.
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new string[]{"quitBattle", "确认退出游戏？"});
	}

	private void OnQuestionBtnClick(GameObject go)
	{
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GuidePanel, null);
	}

	private void OnShowMinimapBtnClick(GameObject go)
	{
		// The show button hides while the minimap is open, and the hide handler reverses both.
		showMinimapBtn.SetActive(false);
		minimap.SetActive(true);
	}
	
	private void OnHideMinimapBtnClick(GameObject go)
	{
		showMinimapBtn.SetActive(true);
		minimap.SetActive(false);
	}

	private void OnLeftRightSetChangeEventHandler(object sender, System.EventArgs e)
	{
		Vector3 pos;
		pos = TouchControl.transform.position;
		// IsLeft equal to 1 puts the touch control at negative x and the three buttons at positive
		// x; any other value mirrors them. Mathf.Abs keeps repeated calls from flipping the layout
		// back.
		TouchControl.transform.position = new Vector3(LocalDataMgr.IsLeft == 1 ? -Mathf.Abs(pos.x) : Mathf.Abs(pos.x), pos.y, pos.z);
		pos = BallUIBtn.transform.position;
		BallUIBtn.transform.position = new Vector3(LocalDataMgr.IsLeft == 1 ? Mathf.Abs(pos.x) : -Mathf.Abs(pos.x), pos.y, pos.z);
		pos = SkillUIBtn.transform.position;
		SkillUIBtn.transform.position = new Vector3(LocalDataMgr.IsLeft == 1 ? Mathf.Abs(pos.x) : -Mathf.Abs(pos.x), pos.y, pos.z);
		pos = PropUIBtn.transform.position;
		PropUIBtn.transform.position = new Vector3(LocalDataMgr.IsLeft == 1 ? Mathf.Abs(pos.x) : -Mathf.Abs(pos.x), pos.y, pos.z);
	}

	private void OnAlphaSetChangeEventHandler(object sender, System.EventArgs e)
	{
		// Both panels take the same saved alpha value.
		TouchControl.alpha = LocalDataMgr.Alpha;
		ButtonsPanel.alpha = LocalDataMgr.Alpha;
	}

	private void OnGameStartEventHandler(object sender, System.EventArgs e)
	{
		if(crownTF != null)
		{
			crownTF.gameObject.SetActive(true);
		}
		// Asks the server for today's best record; the reply fills the two labels.
		NetworkUpdater.Instance.HttpReqGetTodayBest(new HttpCallBack(OnGetTodayBestCallBack), LocalDataMgr.UID);
	}

	private void OnGetTodayBestCallBack(JsonData data)
	{
		try
		{
			// A missing "username" or "score" key goes to the catch and shows the popup instead.
			todayBestNameLbl.text = data["username"].ToString();
			todayBestPointLbl.text = data["score"].ToString();
		}
		catch (Exception)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("返回数据有误2!", PopType.Common);
		}
	}

	private void OnGameOverEventHandler(object sender, System.EventArgs e)
	{
		// Restores the default prop button sprites and a zero count, since prop events may have
		// changed them during the battle.
		PropUIBtn.normalSprite = "z-jinenganniu4";
		PropUIBtn.pressedSprite = "z-jinenganniu5";
		PropUIBtn.disabledSprite = "z-jinenganniu6";
		PropNumUILbl.text = "X0";
		if(crownTF != null)
		{
			crownTF.gameObject.SetActive(false);
		}

		SoundManager.instance.StopBack(SoundType.BattleBG);
		
		CountDownTF.gameObject.SetActive(false);
	}

	private void OnShowGoldCollectEventHandler(object sender, System.EventArgs e)
	{
		// The pickup sound plays even when the arguments are of another type.
		SoundManager.instance.PlayEffectSound(SoundType.PickupGold);

		if (e is Vector3ResultEventArgs)
		{
			Vector3ResultEventArgs args = (e as Vector3ResultEventArgs);

			// Below 10 points gives 1 coin, below 20 gives 4, below 50 gives 6, below 100 gives 8,
			// and 100 or more gives 10; for example, 35 points are split across 6 coins.
			if(args.Point < 10)
			{
				ShowGoldTips(args.Pos, 1, args.Point);
			}
			else if(args.Point >= 10 && args.Point < 20)
			{
				ShowGoldTips(args.Pos, 4, args.Point);
			}
			else if(args.Point >= 20 && args.Point < 50)
			{
				ShowGoldTips(args.Pos, 6, args.Point);
			}
			else if(args.Point >= 50 && args.Point < 100)
			{
				ShowGoldTips(args.Pos, 8, args.Point);
			}
			else if(args.Point >= 100)
			{
				ShowGoldTips(args.Pos, 10, args.Point);
			}
		}
	}

	private void OnHeroDyingEventHandler(object sender, System.EventArgs e)
	{
		if (e is BoolResultEventArgs)
		{
			BoolResultEventArgs args = (e as BoolResultEventArgs);

			// The dying overlay follows the flag directly.
			dying.gameObject.SetActive(args.Result);
			if(args.Result)
			{
				// The prop button flashes only when the hero holds at least one Needle prop.
				if(ownerHero.DataModel.PropSkillType == PropSkillType.Needle && ownerHero.DataModel.PropNum >= 1)
				{
					StartCoroutine(ShowOperationTips());
				}
			}
			else
			{
				count = 0;
			}
		}
	}

	private WaitForSeconds w0p3s = new WaitForSeconds(0.3f);

	private IEnumerator ShowOperationTips()
	{
		// The do-while loop runs at least once even when this quotient is below 1; for example, a
		// quotient of 5 gives 5 flashes, each one frame plus 0.3 s.
		count = CommonValue.DyingTime / 300;

		do
		{
			// Waiting on the nested coroutine lets its one-frame off/on toggle finish before the
			// pause.
			yield return StartCoroutine(DoPropUIBtnFx());
			yield return w0p3s;
			count --;
		}
		while(count >= 1);
	}

	#endregion
		
	/// <summary>
	/// Averages the instantaneous frame rate, scaled by timeScale, over each interval; for example,
	/// 60 frames of 1/60 s each at timeScale 1 add up to 3600, giving 3600 / 60 = 60 FPS.
	/// </summary>
	private void CalcuFPS()
	{
		// m_timeLeft starts at 0, so the first frame already updates the label from that single
		// frame.
		m_timeLeft -= Time.deltaTime;
		m_accum += Time.timeScale/Time.deltaTime;
		++m_frames;

		//Interval ended - update GUI text and start new interval
		if( m_timeLeft <= 0.0f )
		{
			//display two fractional digits (f2 format)
			float fps = m_accum/m_frames;
			FPSUILbl.text = string.Format("FPS {0:F2}",fps);
			
			m_timeLeft = _updateInterval;
			m_accum = 0.0f;
			m_frames = 0;
		}
	}
}
