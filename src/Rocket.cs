/*
 * Moves a rocket across the board when enabled and destroys one item per frame from the column of
 * square (0, 1), then runs a match search and deactivates itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rocket : MonoBehaviour
{
    private void OnEnable()
    {

        transform.SetParent(LevelManager.THIS.LastRaw[0].transform);
        transform.localPosition = new Vector3(LevelManager.THIS.rocketXPos[0], LevelManager.THIS.rocketYPos, -3);
        StartCoroutine(RocketMoving(new Vector3(LevelManager.THIS.rocketXPos[0], LevelManager.THIS.maxCols + 1, -3), 0.8F));
    }
    private IEnumerator RocketMoving(Vector3 _endLocalposition, float _time)
    {
        var _startLocalposition = transform.localPosition;
        float timePassed = 0;
        Square square = LevelManager.THIS.GetSquare(0, 1);
        var itemsList = LevelManager.THIS.GetColumn(square.col);
        // Reversed so destruction starts from the last item GetColumn returns.
        itemsList.Reverse();
        var counter = 0;
        // Start and end never change, so the loop runs until the time is used up, unless they are
        // already within 0.05.
        while (Vector2.Distance(_startLocalposition, _endLocalposition) > 0.05f && timePassed < _time)
        {
            timePassed += Time.deltaTime;
            var percentageComplete = timePassed / _time;
            transform.localPosition = Vector3.Lerp(_startLocalposition, _endLocalposition, percentageComplete);
            yield return null;
            // Once counter passes the end of the list, indexing throws and the catch swallows it,
            // so later frames only move the rocket.
            try
            {
                itemsList[counter].DestroyItem(true);
                counter++;

            }
            catch { }
        }

        transform.localPosition = _endLocalposition;
        LevelManager.THIS.FindMatches();
        gameObject.SetActive(false);
    }
}
