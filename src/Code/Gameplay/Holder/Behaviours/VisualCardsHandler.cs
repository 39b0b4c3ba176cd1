/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;

namespace Code.Gameplay.Holder.Behaviours
{
    public class VisualCardsHandler : MonoBehaviour
    {
    }
}
