using System.Collections.Generic;

namespace PridaVan.AndroidController.CustomControls
{
    /// <summary>
    /// Contains set of active pointers ids
    /// </summary>
    class ActivePointersStore
    {
        /// <summary>
        /// e.GetPointerID(e.ActionIndex)
        /// </summary>
        public HashSet<int> ActivePointersIds = new HashSet<int>();
    }
}
