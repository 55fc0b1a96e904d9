using System;
using Obremex.Gather.Model.Dummy;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// Serializable model for a user request, and all fields come from Dummy.UserRequest.
    /// </summary>
    [Serializable]
    public class UserRequest : Dummy.UserRequest
    {
        /// <summary>
        /// Parameterless constructor kept so serializers and query helpers can create instances.
        /// </summary>
        public UserRequest() { }

    }
}
