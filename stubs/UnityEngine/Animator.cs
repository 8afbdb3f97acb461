// Stand-in for UnityEngine (Unity 5.4 API): Animator and AnimatorStateInfo (the state last asked for is the current one; no transitions).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;

        public bool IsName(string name)
        {
            return m_name != null && (m_name == name || m_name.EndsWith("." + name));
        }

        public bool IsTag(string tag)
        {
            return false;
        }
    }

    public class Animator : Behaviour
    {
        private string m_state;

        public bool isInitialized
        {
            get { return true; }
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            m_state = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_name = m_state;
            return info;
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        public bool IsInTransition(int layerIndex)
        {
            return false;
        }
    }
}
