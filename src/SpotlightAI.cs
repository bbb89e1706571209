/*
 * Wanders a NavMeshAgent between random NavMesh points near its current position. Start picks the
 * first point. A coroutine then polls until the agent arrives and picks the next point, which
 * repeats the cycle. If no point is found, no coroutine starts and the agent gets no new
 * destination.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class SpotlightAI : MonoBehaviour
{
    NavMeshAgent agent;
    [SerializeField] float radius = 5.0f;
    [SerializeField] float withinDestinationRange = 1.0f;

    private void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        PickNewDestiation();
    }


    private void PickNewDestiation()
    {
        if( TryGetRandomPoint(transform.position, radius, out Vector3 newDestination))
        {
            agent.SetDestination(newDestination);
            StartCoroutine(CheckWhenToRestart());

        }
    }

    bool TryGetRandomPoint(Vector3 center, float range, out Vector3 result)
    {
        // The method makes up to ten tries. Each try samples within 5 units of a point on a flat
        // circle that is at most range from center.
        for( int i=0; i<10; i++)
        {
            Vector2 randomCirclePoint = Random.insideUnitCircle;
            Vector3 randomPoint = center + new Vector3(randomCirclePoint.x, 0, randomCirclePoint.y)*range;
            randomPoint.y = center.y; //keep the same height level

            NavMeshHit hit;
            //sample 3d area that follows the height of 5
            if(NavMesh.SamplePosition(randomPoint, out hit, 5.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }

    // After ten misses, result falls back to center, and false tells the caller to set no
    // destination.
    result = center;
    return false;
    }

    IEnumerator CheckWhenToRestart()
    {
        // pathPending is checked first because remainingDistance is not valid yet while the path
        // is still being computed. With withinDestinationRange 1.0, the next point is picked once
        // the agent is within 1 unit.
        while( agent.pathPending || agent.remainingDistance > withinDestinationRange)
        {
            yield return null;
        }
        PickNewDestiation();
    }

}
