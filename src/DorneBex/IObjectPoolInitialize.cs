using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// Single Initialize callback for objects that an object pool handles.
    /// </summary>
    public interface IObjectPoolInitialize
    {
        void Initialize();
    }
}
