/*
 * Plain text pop-up that loads the common prefab, writes the message content into its BG/Content
 * label and, when shown, slides up from y 160 to y 245 over 0.8 seconds before returning itself to
 * the manager's pool.
 */
using UnityEngine;

    public class UICommonPopItem : UIPopItemBase
	{

		protected UILabel _uiLabel;

		public UICommonPopItem(PopDataModel popDataModel)
		{
		}

		protected PopMessageDataModel popMessageDataModel
		{
			get { return popDataModel as PopMessageDataModel; }
		}

		protected override void OnInitDisplayObject()
		{
			_resName = GamePopItemResName.COMMON;
			_popType = PopType.Common;
			base.OnInitDisplayObject();
			// A missing prefab leaves _uiLabel null, and Show then does nothing.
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
			_animationTime = .8f;

			base.Show();
		}

		public override void InitData(PopDataModel popDataModel)
		{
			base.InitData(popDataModel);
			if (popMessageDataModel!=null)
			{
				_uiLabel.text = popMessageDataModel.Content;
			}
		}
	}
