/*
 * Requires parameterless Init and Dispose methods. The interface is not IDisposable, so using
 * blocks never call Dispose.
 */
using UnityEngine;

namespace SpawnStrategy
{
    public interface ISpawnable
    {
        void Init();

        void Dispose();
    }
}
