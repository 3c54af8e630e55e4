/*
 * Describes an enumerable collection with read-only indexed access, a length, and element-to-int
 * lookup.
 */
using System.Collections;
using System.Collections.Generic;

namespace UserDataNamespace
{
    public interface INavColletion<CHILD> : IEnumerable<CHILD>
    {
        CHILD this[int index] { get; }
        int Length { get; }
        int GetIndex(CHILD lInstance);
    }
}
