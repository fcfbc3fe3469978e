/*
 * Plays a repeating firework show. Once started, a coroutine walks the fireworks list and moves
 * each system to a random spawn point with a random size. It activates each one and pauses between
 * shots and between passes until the object is disabled.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class HeroFireworks : MonoBehaviour 
{
    #region Public Variables
    public List<ParticleSystem> fireworks = new List<ParticleSystem>();
    public List<Transform> spawnPoints = new List<Transform>();
    #endregion // Public Variables
    
    #region Public Methods
    public void BeginFireworks()
    {
        StartCoroutine("ShowFireworks");
    }

    /// <summary>
    /// Each firework gets an x and y scale from 1.1 to 2.5, keeping z at 1, followed by a 0.4–0.7 s
    /// gap. A full pass adds 0.6 s. An empty spawnPoints list still reads index 0, so the list
    /// needs at least one entry.
    /// </summary>
    IEnumerator ShowFireworks()
    {
        while (true)
        {
            for (int i = 0; i < fireworks.Count; i++)
            {
                ParticleSystem fw = fireworks[i];
                
                float scale = Random.Range(1.1f, 2.5f);

                Transform fireworksTransform = fw.transform;

                fireworksTransform.localScale = new Vector3(scale, scale, 1);

                int whichSpawnPoint = Random.Range(0, spawnPoints.Count);

                Transform randomSpawnPoint = spawnPoints[whichSpawnPoint];

                fireworksTransform.parent = randomSpawnPoint;
                fireworksTransform.localPosition = Vector3.zero;

                fw.gameObject.SetActive(true);

                yield return new WaitForSeconds(Random.Range(0.4f, 0.7f));
            }


            yield return new WaitForSeconds(0.6f);
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
    #endregion // Public Methods
}
