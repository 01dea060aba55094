// Stand-in for the lens flare asset package: a flare and the batch that keeps the list of its flares.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class ProFlare : MonoBehaviour { }

public class ProFlareBatch : MonoBehaviour
{
    public List<ProFlare> Flares = new List<ProFlare>();

    public void AddFlare(ProFlare flare)
    {
        if (!Flares.Contains(flare))
            Flares.Add(flare);
    }
}
