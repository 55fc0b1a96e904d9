using System;
using Obremex.Gather.Model.Dummy;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// Serializable model for a user request, and all fields come from UserRequestDummy.
    /// </summary>
    [Serializable]
    public class UserRequest : UserRequestDummy
    {
        /// <summary>
        /// Parameterless constructor kept so serializers and query helpers can create instances.
        /// </summary>
        public UserRequest() { }

    }
}
