/*
 * Keeps a group of particle systems running until they finish, then destroys their GameObject.
 * Each clParticleData entry estimates when its system ends (duration plus start lifetime plus
 * start delay, counted from now), and Process reports whether the entry is still alive. Every
 * frame LateUpdate polls all entries; once none is alive and autoDestruct is on, it destroys the
 * object. KillLoop stops a looping system and either lets its last particles run out or, given a
 * time-to-live, ends it that many seconds after the call.
 */
using UnityEngine;

[System.Serializable]
public struct clParticleData
{
    public ParticleSystem particleSystem;
    public bool autoDestruct;
    private float lifeTime;
    private float deathTagTimeStamp;
    private bool taggedForDestruction;
    private bool forceTimeToLive;

    private bool isDead;
    private float estimatedAutoDestructLifeTime;

    public void Init()
    {
        taggedForDestruction = false;
        forceTimeToLive = false;
        isDead = false;
        if (!particleSystem)
        {
            isDead = true;
            Debug.Log("Warning: No Particle System Attached! System Disabled.");
            return;
        }
        // Estimated end time. For example, at Time.time 10 with duration 2, start lifetime 1.5 and
        // delay 0.5, the entry dies at 14.
        estimatedAutoDestructLifeTime = Time.time + particleSystem.duration + particleSystem.startLifetime + particleSystem.startDelay;
    }

    public bool Process()
    {
        // Once dead, an entry keeps returning false without touching its particle system again.
        if (isDead)
        {
            return false;
        }

        // A system destroyed elsewhere compares equal to null under Unity's equality, so the entry
        // is treated as finished.
        if (particleSystem == null)
        {
            isDead = true;
            return false;
        }

        // A time-to-live set by KillLoop(float) takes priority over the estimate and applies
        // whatever autoDestruct says. Without either one, an entry never dies here, and that keeps
        // the whole object alive.
        if (forceTimeToLive)
        {
            if (lifeTime + deathTagTimeStamp <= Time.time)
            {
                isDead = true;
                particleSystem.enableEmission = false;
            }
        }
        else if (autoDestruct && estimatedAutoDestructLifeTime < Time.time)
        {
            isDead = true;
            particleSystem.enableEmission = false;
        }

        return !isDead;
    }

    public void KillLoop()
    {
        // Only the first KillLoop call on an entry takes effect, whichever overload it was; later
        // calls return here.
        if (taggedForDestruction)
        {
            return;
        }
        if (particleSystem == null)
        {
            return;
        }
        taggedForDestruction = true;
        particleSystem.loop = false;
        particleSystem.emissionRate = 0;
        // The end time is recomputed from now, so the particles already emitted get a full
        // lifetime to fade before the entry dies.
        estimatedAutoDestructLifeTime =  Time.time + particleSystem.duration + particleSystem.startLifetime + particleSystem.startDelay;
        autoDestruct = true;
    }

    public void KillLoop(float timeToLive)
    {
        if (taggedForDestruction)
        {
            return;
        }
        if (particleSystem == null)
        {
            return;
        }
        taggedForDestruction = true;
        lifeTime = timeToLive;
        deathTagTimeStamp = Time.time;
        // The system keeps emitting until Process disables it. For example, if it is tagged at 5
        // with timeToLive 2, it dies at 7.
        autoDestruct = true;
        forceTimeToLive = true;
    }
}

//-----------------------------------------------------------------------------------

public class clAutoDestructParticleSystem : MonoBehaviour
{
    public bool autoDestruct = true;
    public bool overrideLayer;
    public string sortingLayerName = string.Empty;

    public clParticleData[] particles;

    void Awake()
    {
        int i;
        for (i = 0; i < particles.Length; i++)
        {
            // Init runs here, so each entry's end estimate counts from when the object wakes.
            particles[i].Init();
            if(overrideLayer && particles[i].particleSystem)
            {
                // Requires a Renderer on every assigned system when overrideLayer is set.
                particles[i].particleSystem.GetComponent<Renderer>().sortingLayerName = sortingLayerName;
            }
        }
    }

    void LateUpdate()
    {
        // An empty particles array counts as all dead, so with autoDestruct on the object is
        // destroyed on its first LateUpdate.
        bool allDead = true;
        int i;
        for (i = 0; i < particles.Length; i++)
        {
            if (particles[i].Process())
            {
                allDead = false;
            }
        }
        if (autoDestruct && allDead)
        {
            Destroy(gameObject);
        }
    }

    public void KillLoop()
    {
        int i;
        for (i = 0; i < particles.Length; i++)
        {
            // The entries are structs, so the call goes through the array element to change the
            // stored copy.
            particles[i].KillLoop();
        }
    }

    public void KillLoop(float timeToLive)
    {
        int i;
        for (i = 0; i < particles.Length; i++)
        {
            particles[i].KillLoop(timeToLive);
        }
    }
}
