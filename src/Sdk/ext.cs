/*
 * Generic helpers for growing, shrinking, searching, copying and printing plain and jagged arrays.
 * The add and remove operations never change the input array: they build a new array one longer or
 * shorter and copy the element references into it with Array.Copy, so callers must keep the
 * returned array. RemoveFromArr finds an item with IndexByValue and then removes it by index, and
 * the two-dimensional Arr2Str builds each row with the one-dimensional version.
 */
using System;
using System.Collections.Generic;

namespace Sdk
{
    public static class ext<T>
    {
        /// <summary>
        /// 添加一个 成员 到 一维数组
        /// </summary>
        public static T[] AddOrMake(T[] inArray, T item)
        {
            if (null == inArray)
            {
                // A null array becomes a one-element array, so repeated calls can start from null.
                return new T[] { item };
            }
            int oldLen = inArray.Length;
            T[] resultArr = new T[oldLen + 1];
            Array.Copy(inArray, 0, resultArr, 0, oldLen);
            resultArr[oldLen] = item;
            return resultArr;
        }
        
        /// <summary>
        /// 添加一个 成员 到 二维数组
        /// </summary>
        public static T[][] AddOrMake(T[][] inArray, T[] item, byte addPosition = 1)
        {
            if (null == inArray)
            {
                return new T[][] { item };
            }
            int oldLen = inArray.Length;
            T[][] resultArr = new T[oldLen + 1][];
            // An addPosition of 1 appends at the end; any other value shifts the old rows up by
            // one and puts item first, so [A,B] with 0 becomes [item,A,B].
            if (addPosition == 1)
            {
                Array.Copy(inArray, 0, resultArr, 0, oldLen);
                resultArr[oldLen] = item;
            }
            else
            {
                Array.Copy(inArray, 0, resultArr, 1, oldLen);
                resultArr[0] = item;
            }
            return resultArr;
        }
        
        /// <summary>
        /// 添加一个 成员 到 三维数组
        /// </summary>
        public static T[][][] AddOrMake(T[][][] inArray, T[][] item, byte addPosition = 1)
        {
            if (null == inArray)
            {
                return new T[][][] { item };
            }
            int oldLen = inArray.Length;
            T[][][] resultArr = new T[oldLen + 1][][];
            if (addPosition == 1)
            {
                Array.Copy(inArray, 0, resultArr, 0, oldLen);
                resultArr[oldLen] = item;
            }
            else
            {
                Array.Copy(inArray, 0, resultArr, 1, oldLen);
                resultArr[0] = item;
            }
            return resultArr;
        }

        /// <summary>
        /// 根据索引值，在 一维数组 中移除该对象
        /// </summary>
        public static T[] RemoveFromArrByIndex(T[] inArr, int index)
        {
            // Removing from a one-element array returns null rather than an empty array, matching
            // the way AddOrMake treats null as the empty state.
            if (null == inArr || inArr.Length == 1)
            {
                return null;
            }
            T[] arr = new T[inArr.Length - 1];
            if (index == 0)
            {
                Array.Copy(inArr, 1, arr, 0, inArr.Length - 1);
            }
            else if (index == inArr.Length - 1)
            {
                Array.Copy(inArr, 0, arr, 0, inArr.Length - 1);
            }
            else
            {
                // The middle case copies the index elements before the gap, then the Length -
                // index - 1 elements after it: for length 5 and index 2, items 0–1 stay in place
                // and items 3–4 move to 2–3.
                Array.Copy(inArr, 0, arr, 0, index);
                Array.Copy(inArr, index + 1, arr, index, inArr.Length - index - 1);
            }
            return arr;
        }

        /// <summary>
        /// 根据索引值，在 二维数组 中移除该对象
        /// </summary>
        public static T[][] RemoveFromArrByIndex(T[][] inArr, int index)
        {
            if (null == inArr || inArr.Length == 1)
            {
                return null;
            }
            T[][] arr = new T[inArr.Length - 1][];
            if (index == 0)
            {
                Array.Copy(inArr, 1, arr, 0, inArr.Length - 1);
            }
            else if (index == inArr.Length - 1)
            {
                Array.Copy(inArr, 0, arr, 0, inArr.Length - 1);
            }
            else
            {
                Array.Copy(inArr, 0, arr, 0, index);
                Array.Copy(inArr, index + 1, arr, index, inArr.Length - index - 1);
            }
            return arr;
        }
        
        /// <summary>
        /// 根据索引值，在 三维数组 中移除该对象
        /// </summary>
        public static T[][][] RemoveFromArrByIndex(T[][][] inArr, int index)
        {
            if (null == inArr || inArr.Length == 1)
            {
                return null;
            }
            T[][][] arr = new T[inArr.Length - 1][][];
            if (index == 0)
            {
                Array.Copy(inArr, 1, arr, 0, inArr.Length - 1);
            }
            else if (index == inArr.Length - 1)
            {
                Array.Copy(inArr, 0, arr, 0, inArr.Length - 1);
            }
            else
            {
                Array.Copy(inArr, 0, arr, 0, index);
                Array.Copy(inArr, index + 1, arr, index, inArr.Length - index - 1);
            }
            return arr;
        }

        /// <summary>
        /// 根据对象数据，在 一维数组 中移除该对象
        /// </summary>
        public static T[] RemoveFromArr(T[] inArr, T item)
        {
            // A null item only logs a warning and returns the same array; otherwise just the first
            // match found by Array.IndexOf is removed, and removing the last remaining item yields
            // null.
            if (null == item)
            {
                CPrint.printWarning("移除失败，要移除的为空");
                return inArr;
            }
            int index = IndexByValue(inArr, item);
            if (index >= 0)
            {
                inArr = RemoveFromArrByIndex(inArr, index);
            }
            else
            {
                CPrint.printWarning("移除失败，未找到移除的");
            }
            return inArr;
        }

        /// <summary>
        /// 一维数组转换为字符串
        /// </summary>
        public static String Arr2Str(T[] inArray, char sep)
        {
            if (null == inArray || inArray.Length <= 0)
            {
                return string.Empty;
            }

            // The first element is written with ToString and later ones through string
            // concatenation, which turns null into an empty string; [1,2,3] with '|' gives
            // "1|2|3".
            string srcStr = inArray[0].ToString();
            for (int i = 1, len = inArray.Length; i < len; i++)
            {
                srcStr += sep;
                srcStr += inArray[i];
            }
            return srcStr;
        }

        /// <summary>
        /// 二维数组转换为字符串
        /// </summary>
        public static String Arr2Str(T[][] inArray, char sep)
        {
            if (null == inArray || inArray.Length <= 0)
            {
                return string.Empty;
            }

            // Rows are separated by "\r\n", and the elements within each row by commas.
            string srcStr = ext<T>.Arr2Str(inArray[0], ',');
            for (int i = 1, len = inArray.Length; i < len; i++)
            {
                srcStr += "\r\n";
                srcStr += ext<T>.Arr2Str( inArray[i], ',');
            }
            return srcStr;
        }

        /// <summary>
        /// 根据对象数据，查找 一维数组 中该对象的索引
        /// </summary>
        /// <param name="val">对象数据</param>
        public static int IndexByValue(T[] arr, T val)
        {
            if (null == arr) return -1;
            return Array.IndexOf(arr, val);
        }
        
        /// <summary>
        /// 根据对象数据，查找 二维数组 中对象的索引
        /// </summary>
        /// <param name="val">对象数据</param>
        public static int IndexByValue(T[][] arr, int subIndex, T val)
        {
            if (null == arr) return -1;
            int len = arr.Length;
            for (int i = 0; i < len; i++)
            {
                // Looks only at column subIndex of each row, skips rows too short to have it,
                // compares with Comparer<T>.Default and returns the first matching row index.
                if (arr[i].Length > subIndex && Comparer<T>.Default.Compare(val, arr[i][subIndex]) == 0)
                {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// 复制 一维数组
        /// </summary>
        /// <returns>复制成功的数组</returns>
        public static T[] ArrayAssignment(T[] inArray)   
        {
            // This is a shallow copy: for reference types, both arrays point to the same elements.
            if (null == inArray) return null;
            T[] result = new T[inArray.Length];
            Array.Copy(inArray, 0, result, 0, inArray.Length);
            return result;
        }
        
        /// <summary>
        /// 数组转为List
        /// </summary>
        public static void ArrToList(T[] arr, ref List<T> list)
        {
            if (null == arr)
            {
                return;
            }
            // list is passed by ref, so a list created here reaches the caller; an existing list
            // is appended to, not cleared.
            if (null == list)
            {
                list = new List<T>();
            }
            for (int i = 0; i < arr.Length; i++)
            {
                list.Add(arr[i]);
            }
        }

    }
}
