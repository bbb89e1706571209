using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// RequireComponent guarantees the NavMeshAgent that Start fetches; Unity adds one if it is
/// missing.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class EnemyChaser : MonoBehaviour
{
    [Header("Target & States")]
    public Transform player;
    public bool isPlayerSafe = false;

    [Header("Movement Settings")]
    public float initialSpeed = 3.5f;
    /// <summary>
    /// Speed gained per second of chase. For example, 0.1 over 20 seconds raises 3.5 to 5.5.
    /// </summary>
    public float accelerationRate = 0.1f; 
                                          
                                          
    [Header("Capture Settings")]
    public float catchDistance = 1.5f; 

    [Header("Wander Settings")]
    public bool wanderWhilePlayerSafe = true;
    public float wanderRadius = 10f;
    public float playerAvoidanceDistance = 5f;

    private NavMeshAgent _agent;
    /// <summary>
    /// Nothing resets this in safe mode, so each later chase resumes at the speed already reached.
    /// </summary>
    private float _currentSpeed;
    /// <summary>
    /// Once set, Update returns early, so the enemy catches the player only once per scene load.
    /// </summary>
    private bool _hasCaughtPlayer = false;

    void Start()
    {
        _agent = GetComponent<NavMeshAgent>();
        _currentSpeed = initialSpeed; 
        _agent.speed = _currentSpeed;
    }

    /// <summary>
    /// Paired with OnDisable, so enemies deactivated by GameManager on success stop receiving
    /// safety events.
    /// </summary>
    void OnEnable()
    {
        //This is where the subscription happens
        PlayerDetectionChecker.OnSafetyStatusChanged += HandleSafetyChange;
    }

    void OnDisable()
    {
        //Always unsubscribe to prevent memory leaks or missing reference errors
        PlayerDetectionChecker.OnSafetyStatusChanged -= HandleSafetyChange;
    }

    private void HandleSafetyChange(bool safe)
    {
        isPlayerSafe = safe;

        //If the player just stopped being safe, the enemy render update immediately
        if (!safe)
        {
            // Safe mode may have stopped the agent when wandering is off, so it resumes at once
            // instead of waiting for the next Update.
            _agent.isStopped = false;
        }
    }

    void Update()
    {
        // With no player there is nothing to chase; after a catch the agent stays stopped.
        if (_hasCaughtPlayer || player == null) return;

        //Enemy unchash if player is in safezone
        if (isPlayerSafe)
        {
            HandleSafeMode();
        }
        //Enemy chase if player is currently dected
        else
        {
            HandleChaseMode();
        }


    }

    void HandleChaseMode()
    {
        if (_agent.isStopped)
        {
            _agent.isStopped = false;
        }

        _agent.SetDestination(player.position);

        // Scaling by Time.deltaTime keeps the speed gain independent of frame rate.
        _currentSpeed += accelerationRate * Time.deltaTime;
        _agent.speed = _currentSpeed;

        // This is straight-line distance, not path length, so a catch can happen through a thin
        // wall.
        if (Vector3.Distance(transform.position, player.position) <= catchDistance)
        {
            CatchPlayer();
        }
    }

    void HandleSafeMode()
    {
        if (!wanderWhilePlayerSafe)
        {
            _agent.isStopped = true;
            return;
        }
        else
        {

            // A new wander point is picked only when idle or within 0.5 units of the current one,
            // so the agent does not retarget every frame.
            if (!_agent.hasPath || _agent.remainingDistance < 0.5f)
            {
                // A point too close to the player is dropped, and another is tried next frame.
                Vector3 randomPoint = RandomNavSphere(transform.position, wanderRadius, NavMesh.AllAreas);

                //Checking to make sure that the random destination is not too close to the player
                if (Vector3.Distance(randomPoint, player.position) > playerAvoidanceDistance)
                {
                    _agent.SetDestination(randomPoint);
                }
            }
        }
    }

    void CatchPlayer()
    {
        _hasCaughtPlayer = true;
        _agent.isStopped = true;

        if (GameManager.instance != null)
        {
            GameManager.instance.OnPlayerDetected();
        }
        else
        {
            Debug.LogError("No GameManager Instance found in scene!");
        }
    }

    /// <summary>
    /// The layermask NavMesh.AllAreas (-1) sets every bit, so all NavMesh areas are accepted.
    /// </summary>
    public static Vector3 RandomNavSphere(Vector3 origin, float dist, int layermask)
    {
        Vector3 randomDirection = Random.insideUnitSphere * dist + origin;
        NavMeshHit navHit;
        NavMesh.SamplePosition(randomDirection, out navHit, dist, layermask);
        return navHit.position;
    }

    public void SetPlayerSafe(bool safe)
    {
        isPlayerSafe = safe;
        if (!safe)
        {
            _agent.isStopped = false; 
        }
    }
}
