/*
 * Flies a spinning sprite with a particle trail from a start point to a random board item and
 * turns that item into a special type. StartFly shows the sprite and starts FlyCor. FlyCor waits
 * while LevelManager.THIS.DragBlocked is true, picks a target, sets the target's nextType and
 * moves toward it at fixed-update steps. On arrival, AnimCallBack hides the effect, calls the
 * item's ChangeType and clears DragBlocked. If the target becomes awaken mid-flight, the flight
 * restarts from the current position toward a newly chosen item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Flower : MonoBehaviour {
    
    Item item;

    void Start()
    {
        GetComponent<ParticleSystem>().Stop();
    }

    void Update()
    {
        // Spins 1000 degrees per second around the back axis; scaling by deltaTime keeps the speed
        // independent of frame rate.
        transform.Rotate((Vector3.back) * Time.deltaTime * 1000);
        // Pins z to -15 every frame so the sprite stays at a fixed depth whatever the movement
        // code sets.
        transform.position = new Vector3(transform.position.x, transform.position.y, -15);
    }

    public void StartFly(Vector3 pos1, bool directFly = false)
    {
        GetComponent<SpriteRenderer>().enabled = true;
        StartCoroutine(FlyCor(pos1, directFly));
    }

    IEnumerator FlyCor(Vector3 pos1, bool directFly = false)
    {
        Vector3 pos2 = Vector3.zero;

        yield return new WaitForFixedUpdate();
        transform.position = pos1;
        while (LevelManager.THIS.DragBlocked)
        {
            yield return new WaitForEndOfFrame();
        }
        
        List<Item> items = LevelManager.THIS.GetRandomItems(1);
        item = null;
        // Keeps the last item the list returns; with an empty list, item stays null and the branch
        // below ends the flight.
        foreach (Item item1 in items)
        {
            item = item1;
            pos2 = item.transform.position;
        }
        
        // Hides the effect and stops when no target has been found.
        if (item == null)
        {
            GetComponent<ParticleSystem>().Stop();
            GetComponent<SpriteRenderer>().enabled = false;
            yield break;
        }

        // Random.Range with int bounds excludes the upper bound, so only values 1 or 2 are cast to
        // ItemsTypes.
        item.nextType = (ItemsTypes)Random.Range(1, 3);
        // distance moved equals elapsed time times speed..
        float startTime = Time.time;
        Vector3 startPos = pos1;
        float distance = Vector3.Distance(pos1, pos2);
        float speed = 5.0f;

        if (directFly)
        {
            speed *= 10;
        }

        // Set our fraction variable (0.0 - 1.0) representing the % traveled of the journey
        float fracJourney = 0;

        GetComponent<ParticleSystem>().gravityModifier = 0.1f;
        GetComponent<ParticleSystem>().Play();
        while (fracJourney < 1.0f)
        {
            // If the target woke during the flight, its pending type is cleared and StartFly
            // begins a new coroutine, then this one exits.
            if (item.awaken && item.gameObject != null)
            {
                item.nextType = ItemsTypes.NONE;
                StartFly(transform.position, directFly);
                yield break;
            }
            //interpolate between two positions
            float distCovered = (Time.time - startTime) * speed;

            // Example: distance 10 at speed 5 takes 2 seconds; with directFly the speed is 50, so
            // it takes 0.2 seconds. Vector3.Lerp clamps the fraction, so the final overshoot lands
            // exactly on pos2.
            fracJourney = distCovered / distance;
            transform.position = Vector3.Lerp(startPos, pos2, fracJourney);
            yield return new WaitForFixedUpdate();
        }
        GetComponent<ParticleSystem>().gravityModifier = 0f;
        AnimCallBack();
    }

    void AnimCallBack()
    {
        GetComponent<ParticleSystem>().Stop();
        GetComponent<SpriteRenderer>().enabled = false;
        item.ChangeType();
        LevelManager.THIS.DragBlocked = false;
    }
}
