/*
 * Warning text pop-up that loads the warning prefab, writes the message content into its label and
 * slides from (-30, 190) to (-30, 250) over 1 second before returning to the manager's pool.
 */
using UnityEngine;

    public class UIWarningPopItem : UIPopItemBase
	{

		protected UILabel _uiLabel;

		public UIWarningPopItem(PopDataModel popDataModel)
		{
		}

		protected PopMessageDataModel popMessageDataModel
		{
			get { return popDataModel as PopMessageDataModel; }
		}

		protected override void OnInitDisplayObject()
		{
			_resName = GamePopItemResName.WARNING;
			_popType = PopType.Warning;
			base.OnInitDisplayObject();
		   _uiLabel =  _transform.Find("BG/Content").GetComponent<UILabel>();

		}

		public override void Show()
		{
			_startPosition = new Vector3(-30, 190);
			_targetPosition = new Vector3(-30, 250);
			_animationTime = 1f;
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
