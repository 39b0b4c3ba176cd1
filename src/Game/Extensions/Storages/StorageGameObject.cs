/*
 * Creatable asset storing prefab GameObjects, read through the base GetItem.
 */
using UnityEngine;

namespace Game.Extensions.Storages
{
    [CreateAssetMenu(fileName = "StorageGameObject", menuName = "Storage/GameObjects")]
    public class StorageGameObject : StorageBase<GameObject>
    {
    
    }
}
