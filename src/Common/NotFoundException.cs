/*
 * Exception built either from a message or from a Guid, whose text becomes the message.
 */
using System;

namespace Obnonia.ApiConnector.Optimizely.Core.Common
{
    public class NotFoundException : Exception
    {
        public NotFoundException(string message) : base(message)
        {
        }

        public NotFoundException(Guid id) : base($"{id}")
        {
        }
    }
}
