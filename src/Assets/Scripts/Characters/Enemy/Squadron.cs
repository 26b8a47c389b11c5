/*
 * Holds a list of Enemy references and a private squadron state that Update switches on every
 * frame; the state is not assigned here, so it keeps its default, IDLE.
 */
using System.Collections.Generic;
using UnityEngine;

public class Squadron : MonoBehaviour
{
    public List<Enemy> enemyList = new List<Enemy>();

    private enum SQUADRON_STATE { IDLE, ALERT, PATROL, ATTACK };
    SQUADRON_STATE stateOfTheSquadron;

    public void AddArcherToSquad()
    {
        Archer test = new Archer();

    }

    private void Update()
    {
        switch (stateOfTheSquadron)
        {
            case SQUADRON_STATE.PATROL:
                {
                    break;
                }

            case SQUADRON_STATE.ALERT:
                {
                    break;
                }
            case SQUADRON_STATE.IDLE:
                {
                    break;
                }
            case SQUADRON_STATE.ATTACK:
                {
                    break;
                }
        }
    }
}
