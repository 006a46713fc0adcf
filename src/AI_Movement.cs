/*
 * Moves a character either with a NavMeshAgent or, when the agent cannot take a target, with
 * coroutines that lerp the transform toward the target and turn it to face it. SetDestination
 * chooses between the two. GetVelocity reports either the agent's velocity or the manual
 * fakeVelocity, so readers get one value either way. The moving flag and fakeVelocity are shared
 * by the manual coroutine and GetVelocity, and IsStopped clears both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI_Movement : MonoBehaviour
{
    public NavMeshAgent agent;

    private bool moving;

    private Vector3 fakeVelocity;
    private bool agentGotDestination;

    private float speed = 1;
    private float onMeshThreshold = 1;

    private float length;
    private float timer;

    private void OnEnable()
    {
        EnableAgent();
        IsStopped(false);
    }

    public bool IsAgentOnNavMesh()
    {
        // Проверяет находится ли агент на сетке навигации или нет        
        NavMeshHit result;

        if (NavMesh.SamplePosition(transform.position, out result, onMeshThreshold, NavMesh.AllAreas))
            return true;
        return false;
    }

    public void EnableAgent()
    {
        // Если позиция допустима для размещения агента, то разрешаем агенту работу
        if (IsAgentOnNavMesh())
        {
            agent.enabled = true;
        }
        else
        {
            agent.enabled = false;
        }
    }

    public void DisableAgent()
    {
        // Отключает NavMeshPath
        agent.enabled = false;
    }

    public void IsStopped(bool stopped)
    {
        // Останавливает агента перемещаться дальше
        if (agent.isOnNavMesh)
        {
            agent.isStopped = stopped;
        }
        moving = false;
        fakeVelocity = Vector3.zero;
        // This also ends MovementWithoutAgent and RotateToLookAt, so a stopped character does not
        // keep sliding toward an old target.
        StopAllCoroutines();
    }

    public void SetDestination(Vector3 dest, float s)
    {
        // Проверяет начать или нет движение агента
        speed = s / 10;
        agentGotDestination = false;
        if (agent.isOnNavMesh)
        {
            agent.SetDestination(dest);
            agentGotDestination = true;

            // Фикс кода, из-за которого агент мог не обращать внимания на цель
            dest.y = agent.destination.y;
            if (agent.destination != dest && agent.remainingDistance == 0)
            {
                agentGotDestination = false;
            }
            else
            {
                fakeVelocity = Vector3.zero;
            }
        }

        if (!agentGotDestination)
        {
            fakeVelocity = Vector3.zero;
            DisableAgent();
            StopAllCoroutines();
            StartCoroutine(MovementWithoutAgent(dest));
            StartCoroutine(RotateToLookAt(dest));
        }
    }

    public Vector3 GetVelocity()
    {
        // Если агент активен и результат возврата fakeVelocity равен 0, то возвратить скорость агента
        if (agent.isOnNavMesh && fakeVelocity.magnitude == 0)
            return agent.velocity;



        if (moving)
            return fakeVelocity;
        return Vector3.zero;
    }

    private IEnumerator MovementWithoutAgent(Vector3 dest)
    {
        fakeVelocity = transform.position - dest;
        // The step is speed over distance, scaled by 1/100. With a distance of 10 and a speed of
        // 2, length = (1 / 5) / 100 = 0.002, used both as the lerp increment and as the wait
        // between steps.
        length = (1 / (fakeVelocity.magnitude / speed) ) / 100;

        fakeVelocity.Normalize();
        fakeVelocity *= 0.5f;
        moving = true;
        timer = 0;

        // Вычисление расстояния между двумя векторами
        while (Vector3.Distance(transform.position, dest) > 0.1f)
        {
            // Each step lerps from the current position while timer keeps growing, so the
            // remaining gap shrinks faster each pass until it is under 0.1.
            transform.position = Vector3.Lerp(transform.position, dest, timer);
            timer += length;
            yield return new WaitForSeconds(length);
        }

        moving = false;
        yield break;
    }

    private IEnumerator RotateToLookAt(Vector3 dest)
    {
        for (int i=0; i< 40; i++)
        {
            Quaternion _lookRotation = Quaternion.LookRotation( dest - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, _lookRotation, 0.2f);
            yield return new WaitForSeconds(0.01f);
        }
        yield break;
    }
}
