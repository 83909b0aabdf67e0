/*
 * Sends a NavMeshAgent toward an assigned Transform and raises OnArrive when it gets there.
 * Assigning Target switches the agent on and sets its destination; Update then polls the agent and
 * disables it on arrival, so each assignment reports arrival once.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
namespace Game.General.Navigation
{
    public class NavMeshFollower : MonoBehaviour
    {
        public Action<NavMeshFollower> OnArrive;
        public NavMeshAgent Agent;
        [SerializeField] private Transform target;

        public Transform Target {
            get {
                return target;
            }
            set {

                target = value;
                if (Agent != null && target != null && gameObject.activeInHierarchy)
                {

                    Agent.enabled = true;
                    Agent.destination = target.position;
                    Agent.updateRotation = true;
                    // The agent is briefly enabled so it accepts the destination, then left
                    // matching this component's own enabled state.
                    Agent.enabled = enabled;

                }
                else if (Agent != null) {
                    Agent.enabled = false;
                }
            }
        }


        void Update()
        {
            if (Agent.enabled)
            {
                // remainingDistance reads zero until the path is computed.
                if (!Agent.pathPending && Agent.remainingDistance <= Agent.stoppingDistance)
                {
                    Agent.enabled = false;
                    OnArrive?.Invoke(this);
                }
            }
        }
    }
}
