/*
 * Unity component whose Awake, Start and Update hooks do nothing.
 */
using UnityEngine;

namespace DorneBex
{
    public class ParseRESTProvider : MonoBehaviour
    {
        void Awake()
        {
        }

        void Start()
        {
        }

        void Update()
        {
        }
    }
}
