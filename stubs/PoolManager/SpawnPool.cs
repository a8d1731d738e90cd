// Replacement for PoolManager (PathologicalGames): named pools that reuse despawned instances.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    /// <summary>Registers under poolName (the GameObject's name when empty); despawned instances wait inactive under it.</summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        private readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        private readonly HashSet<Transform> spawned = new HashSet<Transform>();

        private void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = name;
            }
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(GameObject prefab)
        {
            return Spawn(prefab, prefab.transform.position, prefab.transform.localRotation, transform);
        }

        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return Spawn(prefab, position, rotation, transform);
        }

        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            Transform instance = null;

            foreach (var pair in prefabOf)
            {
                if (pair.Value == prefab.transform && !spawned.Contains(pair.Key) && pair.Key != null)
                {
                    instance = pair.Key;
                    break;
                }
            }

            if (instance == null)
            {
                instance = Instantiate(prefab, position, rotation, parent).transform;
                prefabOf.Add(instance, prefab.transform);
            }
            else
            {
                instance.SetParent(parent);
                instance.position = position;
                instance.localRotation = rotation;
            }

            spawned.Add(instance);
            instance.gameObject.SetActive(true);
            instance.gameObject.SendMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                return;
            }
            instance.gameObject.SendMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        public void Despawn(Transform instance, float seconds)
        {
            StartCoroutine(DespawnLater(instance, seconds));
        }

        public void DespawnAll()
        {
            foreach (var instance in new List<Transform>(spawned))
            {
                Despawn(instance);
            }
        }

        private IEnumerator DespawnLater(Transform instance, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance);
        }
    }
}
