/*
 * Waits 48 seconds, then clones the slimmerFirstScene prefab at this object's position every 3.48
 * seconds for as long as it exists.
 */
using UnityEngine;
using System.Collections;

public class MonsterSpawnerFirstScene : MonoBehaviour
{

    IEnumerator Start()
    {

        yield return new WaitForSeconds(48);

        while (true)
        {
            GameObject cloned = (GameObject)Instantiate(Resources.Load("Prefabs/slimmerFirstScene"));
            cloned.transform.position = this.transform.position;
            yield return new WaitForSeconds(3.48f);
        }
    }
}
