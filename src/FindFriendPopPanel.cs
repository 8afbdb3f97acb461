using UnityEngine;

    public class FindFriendPopPanel : Mediator
    {
        private GameObject closeBtn;
        private GameObject blockBtn;
        private GameObject findBtn;
        private GameObject shareBtn;
        private FindFriendPage findFriendPage;
        public FindFriendPopPanel()
        {
        }

        public override void Init()
        {
            this.showMode = UIShowMode.destroy;
            closeBtn = GetChild("frame/closeBtn");
            blockBtn = GetChild("Block");
            findBtn = GetChild("frame/findBtn");
            shareBtn = GetChild("frame/shareBtn");
            findFriendPage = new FindFriendPage(GetChild("frame/findFriendPage"));
        }

        protected override void OnDispose()
        {
            findFriendPage.Dispose();
            base.OnDispose();
            closeBtn = null;
            blockBtn = null;
            findBtn = null;
        }

        protected override void OnShow()
        {
            base.OnShow();
            UIEventListener.Get(closeBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(blockBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(findBtn).onClick = this.OnFindBtnClick;
            UIEventListener.Get(shareBtn).onClick = this.OnShareBtnClick;
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIEventListener.Get(closeBtn).onClick = null;
            UIEventListener.Get(blockBtn).onClick = null;
            UIEventListener.Get(findBtn).onClick = null;
            UIEventListener.Get(shareBtn).onClick = null;
        }

        private void OnFindBtnClick(GameObject go)
        {
        }

        private void OnShareBtnClick(GameObject go)
        {
        }
    }
