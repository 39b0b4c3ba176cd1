/*
 * Creatable asset storing sprites, read through the base GetItem fallback.
 */
using UnityEngine;

namespace Game.Extensions.Storages
{
    [CreateAssetMenu(fileName = "StorageSprites", menuName = "Storage/Sprites")]
    public class StorageSprites : StorageBase<Sprite>
    {
   
    }
}
