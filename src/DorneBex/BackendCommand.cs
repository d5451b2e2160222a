/*
 * Plain value pairing a named backend command with a time and untyped parameters.
 */
using UnityEngine;

namespace DorneBex
{
    public struct BackendCommand
    {
        public string Command;
        public float Time;
        public object[] Parameters;
    }
}
