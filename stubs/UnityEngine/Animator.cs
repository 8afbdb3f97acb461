// Stand-in for UnityEngine (Unity 5.4 API): Animator and AnimatorStateInfo (they keep the state last asked for; no animation runs).
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string m_name;

        public float normalizedTime { get; internal set; }

        public float length
        {
            get { return 1f; }
        }

        public int fullPathHash
        {
            get { return m_name == null ? 0 : m_name.GetHashCode(); }
        }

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
        private float m_stateStart;

        public bool isInitialized
        {
            get { return true; }
        }

        public float speed { get; set; } = 1f;

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName);
        }

        public void Play(string stateName)
        {
            m_state = stateName;
            m_stateStart = Time.time;
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorStateInfo info = new AnimatorStateInfo();
            info.m_name = m_state;
            info.normalizedTime = Time.time - m_stateStart;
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

        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetInteger(string name, int value)
        {
        }
    }
}
