/*
 * Holds particle objects and audio clips that other scripts read through Instance, which Awake
 * sets.
 */
using UnityEngine;

public class AssetManager : MonoBehaviour
{
    public static AssetManager Instance;
    public GameObject[] m_ParticleObjects;
    public AudioClip[] m_AudioClips;

    void Awake()
    {
        Instance = this;
    }
}
