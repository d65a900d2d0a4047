/*
 * Declares an empty MonoBehaviour in namespace A_Game, with no fields or methods.
 */
using UnityEngine;

namespace A_Game
{
    public class A_WorldSectorsOrganize : MonoBehaviour
    {
    }
}
