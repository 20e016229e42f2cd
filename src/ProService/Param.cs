using System;
using System.Collections.Generic;

namespace ProService
{
    /// <summary>
    /// One request to, or reply from, a service: a JSON object's keys and values.
    /// </summary>
    public class Param
    {
        public Dictionary<String, Object> Pa { get; set; } = new Dictionary<String, Object>();
    }
}
