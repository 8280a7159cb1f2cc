/*
 * Holds wrapped TX objects in an array that grows by one element on each Add, and enumerates them
 * by index. The list constructor wraps each incoming object through COlpUtilMisc.WrapObject in
 * source order, while the other constructor starts empty. The nested enumerator keeps a reference
 * to the list rather than a snapshot and reads Count on each step.
 */
using System;
using System.Collections;
using Tecnomatix.Engineering;

namespace TxEuOlpUtil
{
    public class COlpUtilTxObjectList : IEnumerable
    {
        #region Inner Classes

        public class COlpUtilTxObjectListEnumerator : IEnumerator
        {
            private COlpUtilTxObjectList m_objList;
            /// <summary>
            /// -1 means before the first element; MoveNext increments first, so the first call
            /// lands on index 0.
            /// </summary>
            private int m_currIdx = -1;

            public COlpUtilTxObjectListEnumerator(COlpUtilTxObjectList objList)
            {
                m_objList = objList;
                m_currIdx = -1;
            }

            //--------------------------
            // IEnumerator implementation
            //--------------------------

            public object Current
            {
                get
                {
                    // Before the first MoveNext or after the end, Current returns null instead of
                    // throwing.
                    if (m_currIdx >= 0 && m_currIdx < m_objList.Count)
                    {
                        return m_objList.GetObjectAt(m_currIdx);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            public bool MoveNext()
            {
                m_currIdx++;
                // Count is read on every call, so objects added to the list during enumeration are
                // still visited.
                if (m_currIdx < m_objList.Count)
                {
                    return true;
                }

                return false;
            }

            public void Reset()
            {
                m_currIdx = -1;
            }
        }

        #endregion Inner Classes

        //--------------------------
        // Members
        //--------------------------

        protected COlpUtilTxObject[] m_objList;
        protected COlpUtilApplicationLayer m_app;

        //--------------------------
        // Constructors
        //--------------------------

        public COlpUtilTxObjectList(TxObjectList objList, COlpUtilApplicationLayer app)
        {
            m_app = app;
            // The array is sized from objList.Count up front, so enumerating objList must yield
            // exactly that many objects.
            m_objList = new COlpUtilTxObject[objList.Count];

            int idx = 0;
            foreach (ITxObject obj in objList)
            {
                COlpUtilTxObject coObj = COlpUtilMisc.WrapObject(obj, app);
                m_objList[idx++] = coObj;
            }
        }

        public COlpUtilTxObjectList(COlpUtilApplicationLayer app)
        {
            m_app = app;
            m_objList = new COlpUtilTxObject[0];
        }

        //--------------------------
        // IEnumerable implementation
        //--------------------------

        public IEnumerator GetEnumerator()
        {
            return new COlpUtilTxObjectListEnumerator(this);
        }

        //--------------------------
        // Properties
        //--------------------------

        public int Count
        {
            get
            {
                if (null == m_objList)
                {
                    return 0;
                }
                else
                {
                    return m_objList.Length;
                }
            }
        }

        public COlpUtilTxObject Last
        {
            get
            {
                if (0 == Count)
                {
                    return null;
                }
                else
                {
                    return m_objList[Count - 1];
                }
            }
        }

        public COlpUtilTxObject First
        {
            get
            {
                if (0 == Count)
                {
                    return null;
                }
                else
                {
                    return m_objList[0];
                }
            }
        }

        //--------------------------
        // Methods
        //--------------------------

        public bool Contains(COlpUtilTxObject refObj)
        {
            foreach (COlpUtilTxObject obj in m_objList)
            {
                // Matching calls Equals on each stored element, so the result depends on how
                // COlpUtilTxObject defines equality.
                if (obj.Equals(refObj))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first element equal to refObj, or -1 when none is.
        /// </summary>
        public int GetObjectIndex(COlpUtilTxObject refObj)
        {
            int count = 0;
            foreach (COlpUtilTxObject obj in m_objList)
            {
                if (obj.Equals(refObj))
                {
                    return count;
                }

                count++;
            }

            return -1;
        }

        public void Add(COlpUtilTxObject obj)
        {
            int newCount = Count;
            // Each Add copies the whole array into a new one a single slot larger, so adding n
            // objects one by one costs on the order of n squared element copies.
            System.Array.Resize<COlpUtilTxObject>(ref m_objList, newCount + 1);
            m_objList[newCount] = obj;
        }

        #region Auxiliary

        private COlpUtilTxObject GetObjectAt(int idx)
        {
            // An out-of-range index yields null rather than an exception.
            if (null == m_objList || idx < 0 || idx >= m_objList.Length)
            {
                return null;
            }

            return m_objList[idx];
        }

        #endregion Auxiliary
    }
}
