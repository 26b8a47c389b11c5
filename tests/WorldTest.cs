using System;
using UnityEngine;
using Xunit;

// Les scripts gardent leurs singletons en statiques : les tests passent un par un
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Chaque test part d'un monde vide et finit sans exception levée par un script
    /// </summary>
    public abstract class WorldTest : IDisposable
    {
        protected WorldTest()
        {
            EngineHost.Reset();
        }

        public void Dispose()
        {
            Assert.Empty(EngineHost.Errors);
        }
    }
}
