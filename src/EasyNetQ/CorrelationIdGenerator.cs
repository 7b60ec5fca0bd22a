/*
 * Produces a new correlation id string from a random GUID on every call.
 */
using System;
namespace EasyNetQ
{
    public class CorrelationIdGenerator
    {
        public static string GetCorrelationId()
        {
            // The default GUID format is 36 characters: hex groups of 8-4-4-4-12 joined by
            // hyphens.
            return Guid.NewGuid().ToString();
        }
    }
}
