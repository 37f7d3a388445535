/*
 * Supplies value-based equality for arrays, so two distinct arrays with the same elements in the
 * same order compare equal and hash alike. It also exposes a shared byte-array instance of that
 * comparer, created on first access.
 */
using System;
using PrireLin.Tools.NetworkClasses;
using System.Net.NetworkInformation;
using System.Collections.Generic;

namespace PfdcpLib
{
  public static class PfdcpHelper
  {
    public sealed class ArrayEqualityComparer<T> : IEqualityComparer<T[]>  
    {  
      private static readonly EqualityComparer<T> elementComparer = EqualityComparer<T>.Default;

      public bool Equals(T[] first, T[] second)  
      {  
        // The same reference, including both null, is equal. After that, a null on one side or a
        // length mismatch is unequal before any element is compared with the default comparer.
        if (first == second)  
        {
        	return true;
        }
        if (first == null || second == null)  
        {  
          return false;  
        }  
        if (first.Length != second.Length)  
        {  
          return false;  
        }  
        for (int i = 0; i < first.Length; i++)  
        {  
          if (!elementComparer.Equals(first[i], second[i]))  
          {
          	return false;  
          }
        }  
        return true;
      }

      public int GetHashCode(T[] array)  
      {  
        if (array == null)  
        {  
          return 0;  
        }  
        
        // The hash folds elements in order, e.g. bytes {1, 2}: 17*31+1 = 528, then 528*31+2 =
        // 16370, so reordering elements changes the result.
        int result = 17;  
        
        foreach (T element in array)  
        {  
          result = result * 31 + elementComparer.GetHashCode(element);
        }  
        
        return result;
      }
    }  

    private static ArrayEqualityComparer<byte> _byteArrayEqualityComparer;
    public static ArrayEqualityComparer<byte> ByteArrayEqualityComparer
    {
      get
      {
        if (_byteArrayEqualityComparer == null)
        {
          _byteArrayEqualityComparer = new ArrayEqualityComparer<byte>();
        }
        return _byteArrayEqualityComparer;
      }
    }
  }
}
