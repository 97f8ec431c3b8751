using System;
using System.Collections;

namespace PELDEBEX.Library.CommonLibrary
{
    public class DataUtils
    {
        public DataUtils()
        {

        }

        /// <summary>
        /// Compare all elements in two lists
        /// </summary>
        /// <param name="list1">First list</param>
        /// <param name="list2">Second list</param>
        /// <returns>True if both lists are null or hold the same elements</returns>
        public static bool CompareList(IList list1, IList list2)
        {
            if (list1 == null && list2 == null)
            {
                return true;
            }

            if (list1 == null && list2 != null)
            {
                return false;
            }

            if (list1 != null && list2 == null)
            {
                return false;
            }

            if (list1.Count != list2.Count)
            {
                return false;
            }


            foreach (object value in list1)
            {
                if (!list2.Contains(value))
                {
                    return false;
                }
            }
            
            foreach (object value in list2)
            {
                if (!list1.Contains(value))
                {
                    return false;
                }
            }
            
            return true;
        }
    }
}
