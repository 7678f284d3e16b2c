/*
 * Spawns a one-second effect for the level's activated boost, then applies the finished boost
 * around the square: regular neighbours get new colours for Random_color, and the square's item is
 * destroyed for Bomb. It then queues a match search, plays the explosion sound and destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoostAnimation : MonoBehaviour
{
    public Square square;
    GameObject partcl;

    public void ShowEffect()
    {
        Debug.Log("Type - " + LevelManager.THIS.ActivatedBoost.type);
        if (LevelManager.THIS.ActivatedBoost.type == BoostType.Random_color)
            partcl = Instantiate(LevelManager.THIS.SpiralEffectPrefab, transform.position, Quaternion.identity) as GameObject;
        else partcl = Instantiate(Resources.Load("Prefabs/Effects/BlastBomb"), transform.position, Quaternion.identity) as GameObject;
        // The effect object is removed after one second, whatever the boost type.
        Destroy(partcl, 1);
    }
    public void OnFinished(BoostType boostType)
    {
        if (boostType == BoostType.Random_color)
        {
            List<Item> items = LevelManager.THIS.GetItemsAround(square);
            foreach (Item it in items)
            {
                if (it != null && it.currentType == ItemType.REGULAR)
                    it.GenColor(-1, true);
            }
        }

        if (boostType == BoostType.Bomb)
            square.item.DestroyItem();
        // This runs on LevelManager, so the coroutine outlives this object's destruction two lines
        // later.
        LevelManager.THIS.StartCoroutine(LevelManager.THIS.FindMatchDelay());
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.explosion);
        Destroy(gameObject);
    }
}
