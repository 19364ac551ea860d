/*
 * Orders strings so that runs of digits compare by their numeric value and all other characters
 * compare one at a time. It does this through the non-generic IComparer that Array.Sort and
 * ArrayList.Sort accept. Two indexes walk the strings in step, and a digit run found on both sides
 * is consumed whole and parsed as an int.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelviVio.LIB
{
    public class ArraySortByNumber : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                throw new ArgumentException("Parameters can't be null");
            }

            // Both arguments are expected to be strings; any other object type leaves s1 or s2
            // null.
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
                    // Equal numbers fall through and the scan goes on. So "file10" against "file9"
                    // returns 1 because 10 > 9, and "x2" against "x10" returns -1.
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
                    // Non-digit characters compare by UTF-16 code value, so the order is
                    // case-sensitive: 'B' (66) sorts before 'a' (97).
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
            // Reached when one string runs out with no difference found; the tie is settled by
            // total character count, so "ab" sorts before "abc".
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
