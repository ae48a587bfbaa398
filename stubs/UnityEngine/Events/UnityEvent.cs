// Stand-in for Unity's UnityEvent: listeners added in code (the host adds what the Inspector held).
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [System.Serializable]
    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            if (calls != null)
            {
                calls();
            }
        }
    }
}
