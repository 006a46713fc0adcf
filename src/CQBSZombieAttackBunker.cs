/*
 * Runs a three-wave zombie attack around the player as a quest script coroutine. Each wave is
 * spawned from the game event manager's first event prefab at a random offset from the player. The
 * next wave, with a message, comes only after the previous horde object is destroyed. Waves hold
 * 4, 6 and 8 zombies, and a final message follows the third.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CQBSZombieAttackBunker : CQuestBaseScript
{
   
    public override IEnumerator StartScriptCoroutine()
    {
        // Checks every two seconds. While the player is in the house, a fresh copy of this
        // coroutine is started and this one ends, so the attack only begins outdoors.
        yield return new WaitForSeconds(2f);
        if (CGameManager.manager.dayNightCycle.isInHouse)
        {
            StartCoroutine(StartScriptCoroutine());
            yield break;
        }
        

        CGameEventZombieHorde myZombieHorde = (CGameEventZombieHorde)Object.Instantiate(gameManager.gameEventManager.gameEventsBase[0], gameManager.gameEventManager.transform);
        // Integer Random.Range excludes the upper bound, so x starts in -45..44. Any value
        // strictly between -30 and 30 becomes 30: 12 turns into 30, while -35 stays. This keeps
        // the spawn at least 30 units away on this axis.
        var x = Random.Range(-45, 45);
        if (x < 30 && x > -30)
        {
            x = 30;
        }
        var y = Random.Range(-45, 45);
        if (y < 30 && y > -30)
        {
            y = 30;
        }

        gameManager.questInfoMessageObject.SetActive(true);
        gameManager.questInfoMessageText.text = "Первая волна на подходе.";

        // Offsets run along world left and forward from the player's current position. The
        // destination below is a Vector3 copy taken now, not a live target.
        myZombieHorde.transform.position = gameManager.playerObjectTransform.position + Vector3.left * x + Vector3.forward * y;
        myZombieHorde.zombiesCount = 4;

        myZombieHorde.hordeDestination = gameManager.playerObjectTransform.position;
        myZombieHorde.hordeSpeed = 0.2f;
        myZombieHorde.spawnDistance = 30;
        myZombieHorde.id = 101;

        // A destroyed Unity object converts to false, so this waits, checking every two seconds,
        // until the horde object is gone.
        while (myZombieHorde)
        {
            yield return new WaitForSeconds(2);
        }

        gameManager.questInfoMessageObject.SetActive(true);
        gameManager.questInfoMessageText.text = "Первая волна уничтожена. Вторая на подходе.";

        CGameEventZombieHorde myZombieHorde2 = (CGameEventZombieHorde)Object.Instantiate(gameManager.gameEventManager.gameEventsBase[0], gameManager.gameEventManager.transform);
        // Later waves use the wider -60..59 range with the same clamp, so they can spawn further
        // out.
        x = Random.Range(-60, 60);
        if (x < 30 && x > -30)
        {
            x = 30;
        }
        y = Random.Range(-60, 60);
        if (y < 30 && y > -30)
        {
            y = 30;
        }
        myZombieHorde2.countDown = 5;

        myZombieHorde2.transform.position = gameManager.playerObjectTransform.position + Vector3.left * x + Vector3.forward * y;
        myZombieHorde2.zombiesCount = 6;

        myZombieHorde2.hordeDestination = gameManager.playerObjectTransform.position;
        myZombieHorde2.hordeSpeed = 0.2f;
        myZombieHorde2.spawnDistance = 30;
        myZombieHorde2.id = 101;

        while (myZombieHorde2)
        {
            yield return new WaitForSeconds(2);
        }
        gameManager.questInfoMessageObject.SetActive(true);
        gameManager.questInfoMessageText.text = "Вторая волна уничтожена. Третья на подходе. Берегитесь.";
        CGameEventZombieHorde myZombieHorde3 = (CGameEventZombieHorde)Object.Instantiate(gameManager.gameEventManager.gameEventsBase[0], gameManager.gameEventManager.transform);
        x = Random.Range(-60, 60);
        if (x < 30 && x > -30)
        {
            x = 30;
        }
        y = Random.Range(-60, 60);
        if (y < 30 && y > -30)
        {
            y = 30;
        }
        myZombieHorde3.countDown = 10;

        myZombieHorde3.transform.position = gameManager.playerObjectTransform.position + Vector3.left * x + Vector3.forward * y;
        myZombieHorde3.zombiesCount = 8;

        myZombieHorde3.hordeDestination = gameManager.playerObjectTransform.position;
        myZombieHorde3.hordeSpeed = 0.2f;
        myZombieHorde3.spawnDistance = 30;
        myZombieHorde3.id = 1001;

        while (myZombieHorde3)
        {
            yield return new WaitForSeconds(2);
        }
        gameManager.questInfoMessageObject.SetActive(true);
        gameManager.questInfoMessageText.text = "Все зомби уничтожены, сообщите в бункер.";
    }
}
