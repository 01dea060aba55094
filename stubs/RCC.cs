// Stand-in for the Realistic Car Controller asset package: the parts of it that the game calls. A car
// that can be controlled and whose engine runs moves straight ahead at its speed; nothing else is driven.
using UnityEngine;
using UnityEngine.SceneManagement;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true;
    public bool AIController;
    public bool engineRunning;
    // km/h
    public float speed;

    public void KillOrStartEngine() => engineRunning = !engineRunning;

    void Update()
    {
        if (canControl && engineRunning)
            transform.position = transform.position + transform.forward * (speed / 3.6f * Time.deltaTime);
    }
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject pivot;
    public Transform playerCar;
}

public class RCC_Settings : ScriptableObject
{
    static RCC_Settings instance;
    public static RCC_Settings Instance => instance ??= new RCC_Settings();

    public string RCCLayer = "RCC";
}

public static class RCC_CreateAudioSource
{
    // An AudioSource on a new child object, played at once when asked.
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        var holder = new GameObject(audioName);
        holder.transform.SetParent(go.transform, false);
        AudioSource source = holder.AddComponent<AudioSource>();
        source.clip = audioClip;
        if (playNow)
            source.Play();
        return source;
    }
}

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public Transform target;
}

public class RCC_Demo : MonoBehaviour
{
    public void RestartScene() => SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
}
