/*
 * Persistent singleton that holds the main music source. It also offers static helpers for
 * one-shot 2D sounds, for spawning particle prefabs, and for setting a tag or layer on a whole
 * transform hierarchy.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour
{
 public static GlobalManager Instance;

 public AudioSource m_MainMusicSource;

 private void Awake()
 {
  // A second copy, such as one from a reloaded scene, destroys itself so the first instance
  // survives across loads.
  if (Instance != null)
  {
   Object.Destroy(base.gameObject);
  }
  else
  {
   Instance = this;
   PlayerPrefs.SetInt("IsAwaked", 0);
   Object.DontDestroyOnLoad(base.gameObject);
  }
 }

 public static AudioSource Play2DAudioClips(AudioClip Clip, float volume = 1f)
 {
  GameObject gameObject = new GameObject("One shot audio");
  gameObject.transform.position = Vector3.zero;
  AudioSource audioSource = gameObject.AddComponent<AudioSource>();
  audioSource.clip = Clip;
  audioSource.volume = volume;
  audioSource.spatialBlend = 0f;
  audioSource.Play();
  // Destroys the temporary object once the clip's length in seconds has passed.
  Object.Destroy(gameObject, Clip.length);
  return audioSource;
 }

 public static ParticleSystem InstanceParticles(GameObject prefab, Vector3 position)
 {
  GameObject gameObject = Object.Instantiate(prefab);
  gameObject.transform.position = position;
  return gameObject.GetComponent<ParticleSystem>();
 }

 public static void ChangeAllTag(Transform trans, string targetTag)
 {
  trans.gameObject.tag = targetTag;
  // Iterating a Transform visits its direct children, and the recursion covers all deeper
  // descendants.
  foreach (Transform tran in trans)
  {
   ChangeAllTag(tran, targetTag);
  }
 }

 public static void ChangeAllLayer(Transform trans, int targetLayer)
 {
  trans.gameObject.layer = targetLayer;
  foreach (Transform tran in trans)
  {
   ChangeAllLayer(tran, targetLayer);
  }
 }
}
