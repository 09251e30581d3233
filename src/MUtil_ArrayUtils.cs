/*
 * Concatenates an array and a list into a new array, with the array items first.
 */
using System.Collections.Generic;
public class MUtil_ArrayUtils<T>
{
    public MUtil_ArrayUtils()
    {
    }

    public static T[] combineArrays(T[] a, List<T> b) {

        T[] c= new T[a.Length + b.Count];
        a.CopyTo(c, 0);
        b.CopyTo(c, a.Length);

        return c;
    }

}
