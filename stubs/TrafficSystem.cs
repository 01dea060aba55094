// Stand-in for the traffic system asset package: a traffic car's AI with its player sensor, and the
// spawner's amount of cars. No traffic is driven.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public Collider playerSensor;
}

public class TSTrafficSpawner : MonoBehaviour
{
    public int amount;
}
