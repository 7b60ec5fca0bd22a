namespace EasyNetQ.Management.Client.Model
{
    /// <summary>
    /// Vhost entity limits
    /// </summary>
    public class VhostLimits
    {
        /// <summary>
        /// Maximum connections
        /// </summary>
        public int? MaxConnections;

        /// <summary>
        /// Maximum queues
        /// </summary>
        public int? MaxQueues;

        /// <summary>
        /// Are limits available on the Vhost
        /// </summary>
        public bool AreLimitsAvailable;
    }
}
