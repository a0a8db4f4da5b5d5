/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using UnityEngine;

namespace FENRELIO
{
    public class EditorCompareMgr
    {
        public EditorCompareMgr() { }
    }
}
