/*
 * Kill banner that shows killer and victim names with a tips sprite and plays a kill sound. The
 * prefab's own tweeners replace the base slide-in: Show adds the object to the UI and restarts all
 * four tweeners, and the end of the first one returns the item to the manager's pool.
 */
using System.Collections.Generic;
using UnityEngine;

	public class UIKillExPopItem:UIPopItemBase
	{
		private UILabel killerNameLbl;
        private UILabel deadNameLbl; 
		private UISprite tipsSp;
		private List<UITweener> uiTweeners;

		public UIKillExPopItem(PopDataModel popDataModel)
		{
		}

		protected PopKillDataModel popKillDataModel
		{
			get { return popDataModel as PopKillDataModel; }
		}

		protected override void OnInitDisplayObject()
		{
			_resName = GamePopItemResName.KILL;
			_popType = PopType.Kill;
			base.OnInitDisplayObject();
		    killerNameLbl = _transform.Find("Bg/blue/killerName").GetComponent<UILabel>();
            deadNameLbl = _transform.Find("Bg/yellow/deadName").GetComponent<UILabel>();
		    tipsSp = _transform.Find("Bg/Tips").GetComponent<UISprite>();
			uiTweeners =new List<UITweener>();
			// The Bg tweener is added first because Show hooks the finish callback to index 0
			// only.
			uiTweeners.Add(_transform.Find("Bg").GetComponent<UITweener>());
			uiTweeners.Add(_transform.Find("Bg/blue").GetComponent<UITweener>());
            uiTweeners.Add(_transform.Find("Bg/yellow").GetComponent<UITweener>());
            uiTweeners.Add(_transform.Find("Bg/red").GetComponent<UITweener>());
		}


		public override void InitData(PopDataModel popDataModel)
		{
			base.InitData(popDataModel);
			if (popKillDataModel!=null)
			{
			    tipsSp.spriteName = popKillDataModel.Res;
				killerNameLbl.text = popKillDataModel.KillerName;
				deadNameLbl.text = popKillDataModel.Deadname;
                // The sound plays when the data is set, which the manager does right before Show.
                SoundManager.instance.PlayKillEffectSound(popKillDataModel.Sound);
			}
		
		}

		public override void Show()
		{
			UIManager.Instance.AddChild(DisplayObject);
			foreach (var uiTweener in uiTweeners)
			{
				uiTweener.ResetToBeginning();
				uiTweener.PlayForward();
			}
			uiTweeners[0].SetOnFinished(OnFinishedCallBack);
		}

		private void OnFinishedCallBack()
		{
			ShowEnd();
		}
	}
