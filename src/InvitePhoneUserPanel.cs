using UnityEngine;
using LitJson;

    public class InvitePhoneUserPanel : Mediator
    {
        private GameObject blockBtn;
        private GameObject closeBtn;
        private GameObject submitBtn;
        private UIInputAutoSubmit phoneInput;
        private UIInputAutoSubmit nameInput;

        public InvitePhoneUserPanel()
        {
        }

        public override void Init()
        {
            this.showMode = UIShowMode.destroy;
            blockBtn = GetChild("Block");
            closeBtn = GetChild("frame/closeBtn");
            submitBtn = GetChild("frame/frame/saveBtn");
            nameInput = new UIInputAutoSubmit(GetChild("frame/frame/userName"));
            phoneInput = new UIInputAutoSubmit(GetChild("frame/frame/phoneNumber"));
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            closeBtn = null;
            blockBtn = null;
            submitBtn = null;
            nameInput = null;
            phoneInput = null;
        }

        protected override void OnShow()
        {
            base.OnShow();
            UIEventListener.Get(closeBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(blockBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(submitBtn).onClick = this.OnSubmitBtnClick;
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIEventListener.Get(closeBtn).onClick = null;
            UIEventListener.Get(blockBtn).onClick = null;
            UIEventListener.Get(submitBtn).onClick = null;
        }

        private void OnSubmitBtnClick(GameObject go)
        {
            Umeng.Analytics.Event("share_04");

            string name = nameInput.value;
            if(string.IsNullOrEmpty(name))
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("请输入用户名", PopType.Common);
                return;
            }
            if(!UnsafeConfig.CheckTextSafe(name))
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("用户名包含敏感词汇！", PopType.Warning);
                nameInput.isSelected = true;
                return;
            }
            if(string.IsNullOrEmpty(phoneInput.value))
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("请输入绑定的手机号码", PopType.Common);
                return;
            }

            NetworkUpdater.Instance.HttpReqGetPhoneInvitedAward(HttpResult,phoneInput.value, name);
        }

        private void HttpResult(JsonData json)
        {
            int result = int.Parse(json["result"].ToString());
            if (result == 1)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取成功!", PopType.Common);
            }
        }
    }
