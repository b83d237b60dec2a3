/*
 * Holds no state: each call scans every ConstructionInstance in the scene, so results reflect
 * constructions made or destroyed since the previous call.
 */
using System.Linq;
using UnityEngine;

namespace Construct.Model
{
    /// <summary>
    /// The constructions built in the scene.
    /// </summary>
    public class Builder
    {
        public bool IsItemAlreadyBuilded(string element)
        {
            return GetFirst(element) != null;
        }

        public ConstructionInstance GetFirst(string element)
        {
            return Object.FindObjectsOfType<ConstructionInstance>().FirstOrDefault(c => c.Element == element);
        }

        public void RemoveObject(string uid)
        {
            // An unknown uid does nothing; if uids repeat, only the first instance found is
            // destroyed.
            var construction = Object.FindObjectsOfType<ConstructionInstance>().FirstOrDefault(c => c.Uid == uid);
            if (construction != null)
            {
                construction.Destory();
            }
        }
    }
}
