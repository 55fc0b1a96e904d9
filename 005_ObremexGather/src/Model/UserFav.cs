using Obremex.Gather.Model.Dummy;
using System;

namespace Obremex.Gather.Model
{
    /// <summary>
    /// Serializable so instances can be stored or passed by value, and all fields come from
    /// Dummy.UserFav.
    /// </summary>
    [Serializable]
    public class UserFav : Dummy.UserFav
    {
        /// <summary>
        /// Parameterless constructor kept so serializers and query helpers can create instances.
        /// </summary>
        public UserFav() { }

    }
}
