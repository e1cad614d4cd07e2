/*
 * Sealed exception that carries only a message.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Entities.Exceptions
{
    public sealed class EntityExistsException : Exception
    {
        public EntityExistsException(string message) : base(message) { }
    }
}
