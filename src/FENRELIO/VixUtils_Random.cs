/*
 * List helpers built on UnityEngine.Random. The shuffle overloads all run the same loop: for each
 * position except the last, they swap it with an index drawn from the whole list. The list passed
 * in is reordered in place and that same instance is returned. The RandomT overloads pick one
 * element at a uniformly drawn index without changing the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace FENRELIO
{
    /// <summary>
    /// Holds no state; every member is static.
    /// </summary>
    public class VixUtils_Random
    {
        /// <summary>
        /// 打乱元素顺序 并返回新的序列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<T> RandomsT<T>(List<T> lst) where T : UnityEngine.Object
        {
            // A list of zero or one element skips the loop and comes back unchanged, and a null
            // list throws here.
            int count = lst.Count;
            for (int i = 0; i < count - 1; i++)
            {
                // Random.Range with int arguments excludes the maximum, so index lies in
                // 0..count-1. With count 3, positions 0 and 1 are each swapped with any of indices
                // 0 to 2.
                int index = UnityEngine.Random.Range(0, count);
                // Swaps through a temporary variable; when index equals i, the element stays where
                // it is.
                T t = lst[index];
                lst[index] = lst[i];
                lst[i] = t;
            }
            // The caller's own list is returned, not a copy.
            return lst;
        }

        /// <summary>
        /// 打乱元素顺序 并返回新的序列
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<Color> Randoms(List<Color> lst)
        {
            // Same in-place swap loop as RandomsT, applied to colours.
            int count = lst.Count;
            for (int i = 0; i < count - 1; i++)
            {
                int index = UnityEngine.Random.Range(0, count);
                Color t = lst[index];
                lst[index] = lst[i];
                lst[i] = t;
            }
            return lst;
        }
        /// <summary>
        /// 打乱元素顺序 并返回新的序列
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static List<Vector3> Randoms(List<Vector3> lst)
        {
            // Same in-place swap loop, applied to Vector3 values.
            int count = lst.Count;
            for (int i = 0; i < count - 1; i++)
            {
                int index = UnityEngine.Random.Range(0, count);
                Vector3 t = lst[index];
                lst[index] = lst[i];
                lst[i] = t;
            }
            return lst;
        }
        /// <summary>
        /// 打乱元素顺序 并返回新的序列
        /// </summary>
        public static List<int> Randoms(List<int> lst)
        {
            // Same in-place swap loop, applied to ints.
            int count = lst.Count;
            for (int i = 0; i < count - 1; i++)
            {
                int index = UnityEngine.Random.Range(0, count);
                int t = lst[index];
                lst[index] = lst[i];
                lst[i] = t;
            }
            return lst;
        }
        /// <summary>
        /// 打乱元素顺序 并返回新的序列
        /// </summary>
        public static List<float> Randoms(List<float> lst)
        {
            // Same in-place swap loop, applied to floats.
            int count = lst.Count;
            for (int i = 0; i < count - 1; i++)
            {
                int index = UnityEngine.Random.Range(0, count);
                float t = lst[index];
                lst[index] = lst[i];
                lst[i] = t;
            }
            return lst;
        }


        /// <summary>
        /// 随机一个T
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static T RandomT<T>(List<T> lst) where T : UnityEngine.Object
        {
            int count = lst.Count;
            // For an empty list, Range(0, 0) returns 0 and the indexer then throws.
            int index = UnityEngine.Random.Range(0, count);
            return lst[index];
        }
        /// <summary>
        /// 随机一个颜色
        /// </summary>
        /// <param name="lst"></param>
        /// <returns></returns>
        public static Color RandomT(List<Color> lst)
        {
            // Same uniform pick as the generic RandomT, with the same empty-list behaviour.
            int count = lst.Count;
            int index = UnityEngine.Random.Range(0, count);
            return lst[index];
        }
    }
}
