// Small working replacement of the outside pooling library (Lean.LeanPool): Spawn reuses a
// despawned copy of the prefab (activates and places it) or instantiates a new one, then sends
// OnSpawn; Despawn, after its delay, sends OnDespawn, deactivates the copy and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    public static class LeanPool
    {
        static readonly Dictionary<GameObject, List<GameObject>> despawned = new Dictionary<GameObject, List<GameObject>>();
        static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        internal static void Clear() { despawned.Clear(); prefabOf.Clear(); }

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            if (prefab == null) return null;
            GameObject clone = null;
            if (despawned.TryGetValue(prefab, out var free))
            {
                free.RemoveAll(go => go == null);
                if (free.Count > 0) { clone = free[0]; free.RemoveAt(0); }
            }
            if (clone != null)
            {
                clone.transform.position = position;
                clone.transform.rotation = rotation;
            }
            else
            {
                clone = Object.Instantiate(prefab, position, rotation);
                prefabOf[clone] = prefab;
            }
            clone.SetActive(true);
            Engine.Send(clone, "OnSpawn", null);
            return clone;
        }

        public static void Despawn(GameObject clone, float delay = 0f)
        {
            if (delay > 0f) { Engine.After(delay, () => Despawn(clone, 0f)); return; }
            if (clone == null || !clone.activeSelf) return;
            if (!prefabOf.TryGetValue(clone, out var prefab)) { Object.Destroy(clone); return; }
            Engine.Send(clone, "OnDespawn", null);
            clone.SetActive(false);
            if (!despawned.TryGetValue(prefab, out var free)) despawned[prefab] = free = new List<GameObject>();
            free.Add(clone);
        }
    }
}
