// Stand-in for UnityEngine (Unity 5.4 API): MonoBehaviour (coroutines; the engine messages are sent by World).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; it then goes on as the engine's frames
        // meet what it yielded. It stops when the object is destroyed or deactivated.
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

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }
}
