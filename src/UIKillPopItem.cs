/*
 * Kill-tips text pop-up that loads the kill-tips prefab, puts the message content into its label
 * and slides from y 160 to y 245 over 1.2 seconds, longer than the common pop-up's 0.8, before
 * returning to the pool.
 */
using UnityEngine;

	public class UIKillPopItem : UIPopItemBase
	{

		protected UILabel _uiLabel;

		public UIKillPopItem(PopDataModel popDataModel)
		{
		}

		protected PopMessageDataModel popMessageDataModel
		{
			get { return popDataModel as PopMessageDataModel; }
		}

		protected override void OnInitDisplayObject()
		{
			_resName = GamePopItemResName.KILLTIPS;
			_popType = PopType.KillTips;
			base.OnInitDisplayObject();
			if (_transform==null)
			{
				return;
			}
			_uiLabel =  _transform.Find("BG/Content").GetComponent<UILabel>();
		

		}

		public override void Show()
		{
			if (_uiLabel==null)
			{
				return;
			}
		    _startPosition = new Vector3(0, 160);
			_targetPosition = new Vector3(0, 245);
			_animationTime = 1.2f;

			base.Show();
		}

		public override void InitData(PopDataModel popDataModel)
		{
			base.InitData(popDataModel);
			// Only PopMessageDataModel data is written; other models leave the label text
			// unchanged.
			if (popMessageDataModel!=null)
			{
				_uiLabel.text = popMessageDataModel.Content;
			}
		}
	}
