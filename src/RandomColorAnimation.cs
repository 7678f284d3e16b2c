/*
 * Spawns a short spiral effect and, once a boost animation finishes, recolors the colored items
 * around the square or destroys its item, then schedules a match search and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomColorAnimation : MonoBehaviour
{
    public Square square;
    GameObject partcl;
    public void ShowEffect() {
        partcl = Instantiate(LevelManager.THIS.SpiralEffectPrefab, transform.position, Quaternion.identity) as GameObject;
        Destroy(partcl, 1);
    }
    public void OnFinished(BoostType boostType) {
        if (boostType == BoostType.Random_color) {
            List<Item> Items = LevelManager.THIS.GetItemsAround(square);
            foreach (Item item in Items)
            {
                if (item != null && item.currentType == ItemType.color)
                {
                    item.GenColor();
                }
            }
        }
        if (boostType == BoostType.Bomb) {
            square.item.DestroyItem();
        }
        // The coroutine is started on LevelManager rather than here, so it keeps running after
        // this object is destroyed two lines below.
        LevelManager.THIS.StartCoroutine(LevelManager.THIS.FindMatchDelay());
        SoundBase.Instance.GetComponent<AudioSource>().PlayOneShot(SoundBase.Instance.explosion);
        Destroy(gameObject);
	}
}
