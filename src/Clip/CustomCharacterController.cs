/*
 * Unity component that only stores two public float values, Radius and Height, with no behavior of
 * its own.
 */
using UnityEngine;

namespace Clip
{
    public class CustomCharacterController : MonoBehaviour
    {
        public float Radius;
        public float Height;
    }
}
