/*
 * Carries two DateTime values and a boolean flag, without any behavior.
 */
using System;

namespace Errezetak.Entities
{
    public class AppConfig
    {
        public DateTime LastCheck { get; set; }
        public DateTime LastUpdate { get; set; }
        public bool ForceUpdate { get; set; }
    }
}
