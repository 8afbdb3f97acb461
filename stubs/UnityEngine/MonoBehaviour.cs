// Stand-in for UnityEngine (Unity 5.4 API): MonoBehaviour (coroutines; its messages are sent by World).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public bool useGUILayout
        {
            get { return true; }
            set { }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (m_destroyed || (object)m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                string objName = (object)m_gameObject == null ? "" : m_gameObject.name;
                Debug.LogError("Coroutine couldn't be started because the the game object '" + objName + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, null, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
