// Stand-in for Standard Assets' third-person AI character (no animation here); written from the callers.
using UnityEngine;
using UnityEngine.AI;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class AICharacterControl : MonoBehaviour
    {
        public Transform target;

        void Update()
        {
            if (target == null)
            {
                return;
            }
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (agent)
            {
                agent.SetDestination(target.position);
            }
        }
    }

    // Only animates the character in the asset; nothing to do here.
    public class ThirdPersonCharacter : MonoBehaviour
    {
    }
}
