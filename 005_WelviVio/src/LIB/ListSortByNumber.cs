/*
 * Compares strings in natural order for List<string>.Sort and other generic sorts. Digit runs that
 * start at the same point in both strings are parsed and compared as numbers, and every other
 * character is compared by its code value. The logic matches the non-generic comparer in
 * ArraySortByNumber.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelviVio.LIB
{
    public class ListSortByNumber : IComparer<string>
    {
        int IComparer<string>.Compare(string x, string y)
        {
            // A null on either side throws, so a list sorted with this comparer must not contain
            // null.
            if (x == null || y == null)
            {
                throw new ArgumentException("Parameters can't be null");
            }

            string s1 = x as string;
            string s2 = y as string;
            char[] arr1 = s1.ToCharArray();
            char[] arr2 = s2.ToCharArray();

            int i = 0, j = 0;
            while (i < arr1.Length && j < arr2.Length)
            {
                //如果当前字符都为数字类
                if (Char.IsDigit(arr1[i]) && Char.IsDigit(arr2[j]))
                {
                    // Each digit run is gathered whole, so i and j can advance by different
                    // amounts: "a007b" against "a7c" moves i past "007" and j past "7". A run
                    // outside int range makes int.Parse throw.
                    string digits1 = "";
                    while (i < arr1.Length && Char.IsDigit(arr1[i]))
                    {
                        digits1 += arr1[i].ToString();
                        i++;
                    }
                    string digits2 = "";
                    while (j < arr2.Length && Char.IsDigit(arr2[j]))
                    {
                        digits2 += arr2[j].ToString();
                        j++;
                    }
                    // Equal values such as 007 and 7 fall through, and the loop goes on with the
                    // characters after each run.
                    if (int.Parse(digits1) > int.Parse(digits2))
                    {
                        return 1;
                    }
                    if (int.Parse(digits1) < int.Parse(digits2))
                    {
                        return -1;
                    }
                }
                else
                {
                    // Mixed pairs, one digit and one not, also land here, so '9' (57) sorts before
                    // 'a' (97).
                    if (arr1[i] > arr2[j])
                    {
                        return 1;
                    }
                    if (arr1[i] < arr2[j])
                    {
                        return -1;
                    }
                    i++;
                    j++;
                }
            }
            // Reached when either string is exhausted without a difference; the string with more
            // characters then sorts after the other.
            if (arr1.Length == arr2.Length)
            {
                return 0;
            }
            else
            {
                return arr1.Length > arr2.Length ? 1 : -1;
            }
        }
    }
}
