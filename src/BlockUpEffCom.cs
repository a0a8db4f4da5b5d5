/*
 * Spawns rising block effects under this object: once per second it creates one or two copies
 * taken from the first two Blocks entries, sends each upward from a random x, and destroys each
 * copy when its move completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockUpEffCom : MonoBehaviour
{
    public List<GameObject> Blocks;
    /// <summary>
    /// Set in Start, so the first OnEnable, which Unity runs before Start, does not begin a second
    /// loop alongside the one Start begins.
    /// </summary>
    private bool started;

    void Start()
    {
        started = true;
        StartCoroutine("BlockCoroutine");
    }

    void OnEnable()
    {
        if (started)
            StartCoroutine("BlockCoroutine");
    }

    void OnDisable()
    {
        StopCoroutine("BlockCoroutine");
    }


    public IEnumerator BlockCoroutine()
    {
        while (true)
        {
            var sNum = Random.Range(1, 3);

            for (var i = 0; i < sNum; i++)
            {
                var newBlock = Instantiate(Random.value > 0.4 ? Blocks[1] : Blocks[0], transform) as GameObject;
                var px = Random.Range(-940, 940f);

                newBlock.GetComponent<TranEffCom>().SetMove(new Vector3(px, -570, 0), new Vector3(0, 0.1f, 0), 1200f,
                    () => { Destroy(newBlock); });
            }

            yield return new WaitForSeconds(1);
        }
    }
}
