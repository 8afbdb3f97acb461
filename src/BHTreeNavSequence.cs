/*
 * Walks the player's NavMeshAgent to BHTreeData.DestinationPos. OnBegin snaps the destination to
 * the navmesh, computes a complete path and hands it to the agent, or calls StopNav when that
 * fails. Owning selectors poll CheckMoveEnd each frame. It reports arrival, and also any state in
 * which the move cannot continue. OnEnd stops navigation and the agent.
 */
using UnityEngine;

public class BHTreeNavSequence : BHTreeSquenceBase
{
    private NavMeshPath newPath;
    private NavMeshHit nmh;
    private float startTime;
    public BHTreeNavSequence(Fighter fighter) : base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
        newPath = new NavMeshPath();
        // The sample must land strictly closer than SamplePositionDistance and the path must be
        // complete; partial paths are refused.
        if (NavMesh.SamplePosition(_fighter.BHTreeData.DestinationPos, out nmh, CommonValue.SamplePositionDistance, -1) && nmh.distance < CommonValue.SamplePositionDistance
                && player.NavMeshAgent.CalculatePath(nmh.position, newPath) && newPath.status == NavMeshPathStatus.PathComplete)
        {
            if (player.NavMeshAgent.isOnNavMesh && player.NavMeshAgent.isActiveAndEnabled)
            {
                player.NavMeshAgent.Resume();
            }
            player.NavMeshAgent.path = newPath;
            player.PlayAction("run");
            startTime = Time.time;

        }
        else
        {
            _fighter.BHTreeData.StopNav();
        }
    }

    public override void Update()
    {
        base.Update();
    }

    public bool CheckMoveEnd()
    {
        // If any of these conditions fails, control falls to the final return and the move counts
        // as ended.
        if (player.BHTreeData.IsNavigating && !player.DataModel.IsDying && !player.DataModel.IsDead && player.NavMeshAgent.isOnNavMesh && player.NavMeshAgent.isActiveAndEnabled && newPath.status == NavMeshPathStatus.PathComplete)
        {
            // Heights above 1 are pulled back to CommonValue.PlayerOffset on each poll.
            if (player.position.y > 1f)
            {
                player.position = new Vector3(player.position.x, CommonValue.PlayerOffset, player.position.z);
            }

            if (player.NavMeshAgent.pathPending)
            {
                return false;
            }
            else if (player.NavMeshAgent.isPathStale)
            {
                // A stale path is recomputed toward the same sampled point; if that fails, the
                // move counts as ended.
                if (!player.NavMeshAgent.CalculatePath(nmh.position, newPath) || newPath.status != NavMeshPathStatus.PathComplete)
                {
                    return true;
                }

                player.NavMeshAgent.path = newPath;
                return false;
            }
            else
            {
                // Speed is refreshed on every poll from TotalSpeed times AISpeedFactor.
                player.NavMeshAgent.speed = player.DataModel.TotalSpeed * CommonValue.AISpeedFactor;
                float dis = player.NavMeshAgent.remainingDistance;
                // Infinity means the distance is not known yet. For example, remaining 0.5 with
                // stoppingDistance 0.5 leaves 0, which is not above Epsilon, so the move is done.
                if (dis == Mathf.Infinity || (dis - player.NavMeshAgent.stoppingDistance) > Mathf.Epsilon)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public override void OnEnd()
    {
        _fighter.BHTreeData.StopNav();
        base.OnEnd();
        player.NavMeshAgent.Stop();
    }
}
